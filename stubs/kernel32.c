/* Stand-in for the Windows kernel32.dll: LoadLibrary over dlopen(). */
#include <dlfcn.h>
#include <iconv.h>
#include <uchar.h>

void *LoadLibrary(const char16_t *fileName)
{
    /* The path arrives as UTF-16, and dlopen() takes it as UTF-8. */
    char path[4096];
    char *in = (char *)fileName;
    char *out = path;
    size_t inLeft = 0;
    size_t outLeft = sizeof path - 1;
    while (fileName[inLeft / 2] != 0)
    {
        inLeft += 2;
    }
    iconv_t converter = iconv_open("UTF-8", "UTF-16LE");
    iconv(converter, &in, &inLeft, &out, &outLeft);
    iconv_close(converter);
    *out = 0;
    return dlopen(path, RTLD_NOW);
}

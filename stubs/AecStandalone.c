/* Stand-in for the host product's initializer: an installed product of kind Aec (3), whose
   language, root directory and root machine key are read from the environment. */
#include <iconv.h>
#include <stdlib.h>
#include <string.h>
#include <uchar.h>

/* Ordinal 101. Any version passes; the minimum product passes when all its bits lie within Aec's. */
int AecStandaloneInitializeNative(int major, int minor, unsigned minimumRequired)
{
    return (minimumRequired & ~3u) == 0;
}

int AecStandaloneInitializeManaged(void)
{
    return 1;
}

/* The variable's value as NUL-ended UTF-16, or NULL when it is unset. Each string keeps a buffer
   of its own, since the caller frees nothing. */
static char16_t *variable(const char *name, int index)
{
    static char16_t buffers[3][4096];
    char *in = getenv(name);
    char *out = (char *)buffers[index];
    size_t outLeft = sizeof buffers[index] - sizeof(char16_t);
    if (in == NULL)
    {
        return NULL;
    }
    size_t inLeft = strlen(in);
    iconv_t converter = iconv_open("UTF-16LE", "UTF-8");
    iconv(converter, &in, &inLeft, &out, &outLeft);
    iconv_close(converter);
    *(char16_t *)out = 0;
    return buffers[index];
}

char16_t *AecStandaloneCurrentLanguage(void)
{
    return variable("AEC_LANGUAGE", 0);
}

char16_t *AecStandaloneProductRootDirectory(void)
{
    return variable("AEC_ROOT_DIRECTORY", 1);
}

char16_t *AecStandaloneProductRootMachineKey(void)
{
    return variable("AEC_ROOT_MACHINE_KEY", 2);
}

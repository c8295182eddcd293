/* Stand-in for the vendor's crash-reporting client. It reports the host application's name
   and collects nothing. */
#include <stdio.h>

void cerSetHostApplicationInformation(void *instance, const char *programName)
{
    fprintf(stderr, "AecCER: host application %s\n", programName);
}

/* Stand-in for the ASUS Smart Gesture touchpad driver's API (AsusTPApi.dll), a device these machines lack.
   It keeps the touchpad's status (1 on, 0 off) and high priority status (1 force-disabled, 0 by the user's
   setting) as "status high" in the text file named by ASUSTP_STATE; a missing file reads as "1 0".
   Built by stubs/build.sh as AsusTPApi.dll; built with -DOLDER_DRIVER it lacks the high-priority pair,
   like an older driver. Each call returns non-zero on success. */
#include <stdio.h>
#include <stdlib.h>

static int status = 1, high = 0;

static void load(void)
{
    const char *path = getenv("ASUSTP_STATE");
    FILE *f = path ? fopen(path, "r") : NULL;
    if (f)
    {
        fscanf(f, "%d %d", &status, &high);
        fclose(f);
    }
}

static int save(void)
{
    const char *path = getenv("ASUSTP_STATE");
    FILE *f = path ? fopen(path, "w") : NULL;
    if (!f)
        return 0;
    fprintf(f, "%d %d\n", status, high);
    return fclose(f) == 0;
}

int ATPDLL_AsusTPHwInit(void) { load(); return 1; }
int ATPDLL_AsusTPHwDeInit(void) { return 1; }
int ATPDLL_GetTPStatus(int *value) { *value = status; return 1; }
int ATPDLL_SetTPStatus(int value) { status = value; return save(); }
#ifndef OLDER_DRIVER
int ATPDLL_GetTPStatusHighPriority(int *value) { *value = high; return 1; }
int ATPDLL_SetTPStatusHighPriority(int value) { high = value; return save(); }
#endif

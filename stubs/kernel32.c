/* Stand-in for Windows' kernel32 loader, for SetTouchPadStatus under Mono on Linux:
   LoadLibrary, GetProcAddress and FreeLibrary over dlopen, dlsym and dlclose.
   Built by stubs/build.sh as build/lib/libkernel32.so; stubs/run.sh puts it on LD_LIBRARY_PATH. */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

void *LoadLibrary(const char *name)
{
    char *path = strdup(name);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    void *module = dlopen(path, RTLD_NOW);
    free(path);
    return module;
}

void *GetProcAddress(void *module, const char *name)
{
    return module ? dlsym(module, name) : NULL;
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}

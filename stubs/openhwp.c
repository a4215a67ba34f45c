/* Stand-in for Windows' shell open of a document, loaded with LD_PRELOAD under Mono: Mono's Process.Start
   tries to run a .hwp document itself and then gives up. For a path ending in .hwp, and no other, X_OK is
   cleared from access() and execve() of that path runs xdg-open with it instead. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <unistd.h>

static int is_hwp(const char *path)
{
    size_t n = path ? strlen(path) : 0;
    return n > 4 && strcmp(path + n - 4, ".hwp") == 0;
}

int access(const char *path, int mode)
{
    int (*real_access)(const char *, int) = dlsym(RTLD_NEXT, "access");
    return real_access(path, is_hwp(path) ? mode & ~X_OK : mode);
}

int execve(const char *path, char *const argv[], char *const envp[])
{
    int (*real_execve)(const char *, char *const[], char *const[]) = dlsym(RTLD_NEXT, "execve");
    char *const open_args[] = { "xdg-open", (char *)path, NULL };
    if (is_hwp(path)) return execvp("xdg-open", open_args);
    return real_execve(path, argv, envp);
}

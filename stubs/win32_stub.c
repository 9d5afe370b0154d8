/* Stand-in for the parts of kernel32.dll and shell32.dll that SolveVel SpeedUp calls,
   built into libwin32_stub.so and reached under Mono through the dllmap in the exe's .config.
   Its folders are listed in the README. */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <spawn.h>
#include <sys/stat.h>

extern char **environ;

static unsigned int copy_out(const char *value, char *buffer, unsigned int size)
{
    unsigned int length = strlen(value);
    if (length >= size)
        return length + 1;
    strcpy(buffer, value);
    return length;
}

unsigned int GetWindowsDirectory(char *buffer, unsigned int size)
{
    char path[4096];
    const char *windir = getenv("WINDIR");
    if (windir == NULL || *windir == 0)
    {
        snprintf(path, sizeof path, "%s/.solvevel/Windows", getenv("HOME"));
        windir = path;
    }
    return copy_out(windir, buffer, size);
}

/* Linux has no short names: a path that exists is its own long and short name. */
unsigned int GetLongPathName(const char *path, char *buffer, unsigned int size)
{
    if (path == NULL || access(path, F_OK) != 0)
        return 0;
    return copy_out(path, buffer, size);
}

unsigned int GetShortPathName(const char *path, char *buffer, unsigned int size)
{
    return GetLongPathName(path, buffer, size);
}

#pragma pack(push, 1)
typedef struct
{
    void *hwnd;
    unsigned int wFunc;
    const char *pFrom;
    const char *pTo;
    short fFlags;
    int fAnyOperationsAborted;
    void *hNameMappings;
    const char *lpszProgressTitle;
} SHFILEOPSTRUCT;
#pragma pack(pop)

/* mkdir -p */
static void make_path(const char *path)
{
    char part[4096];
    const char *slash = path;
    while ((slash = strchr(slash + 1, '/')) != NULL)
    {
        snprintf(part, sizeof part, "%.*s", (int)(slash - path), path);
        mkdir(part, 0700);
    }
    mkdir(path, 0700);
}

static int move_to_trash(const char *file)
{
    char full[4096], trash[4096], name[4096], path[9000], date[32];
    const char *data = getenv("XDG_DATA_HOME");
    int n;
    FILE *f;
    time_t now = time(NULL);
    if (realpath(file, full) == NULL)
        return -1;
    if (data != NULL && *data != 0)
        snprintf(trash, sizeof trash, "%s/Trash", data);
    else
        snprintf(trash, sizeof trash, "%s/.local/share/Trash", getenv("HOME"));
    snprintf(path, sizeof path, "%s/files", trash);
    make_path(path);
    snprintf(path, sizeof path, "%s/info", trash);
    make_path(path);
    for (n = 0; n == 0 || access(path, F_OK) == 0; n++)
    {
        snprintf(name, sizeof name, n ? "%s.%d" : "%s", strrchr(full, '/') + 1, n);
        snprintf(path, sizeof path, "%s/info/%s.trashinfo", trash, name);
    }
    f = fopen(path, "w");
    if (f == NULL)
        return -1;
    strftime(date, sizeof date, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    fprintf(f, "[Trash Info]\nPath=%s\nDeletionDate=%s\n", full, date);
    fclose(f);
    snprintf(path, sizeof path, "%s/files/%s", trash, name);
    return rename(full, path);
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
    const char *file;
    int result = 0;
    if (op->wFunc != 3 || op->pFrom == NULL)
        return 1;
    for (file = op->pFrom; *file != 0; file += strlen(file) + 1)
    {
        if ((op->fFlags & 64) ? move_to_trash(file) : remove(file))
            result = 1;
    }
    return result;
}

static const char *folder_of(int csidl)
{
    switch (csidl)
    {
    case 0x14: return "Windows/Fonts";
    case 0x1a: return "AppData/Roaming";
    case 0x1c: return "AppData/Local";
    case 0x20: return "Temporary Internet Files";
    case 0x21: return "Cookies";
    case 0x22: return "History";
    }
    return NULL;
}

int SHGetSpecialFolderLocation(void *owner, int csidl, char **pidl)
{
    char path[4096];
    const char *folder = folder_of(csidl);
    if (folder == NULL)
        return 0x80004005;
    snprintf(path, sizeof path, "%s/.solvevel/%s", getenv("HOME"), folder);
    *pidl = strdup(path);
    return 0;
}

int SHGetPathFromIDList(const char *pidl, char *path)
{
    if (pidl == NULL)
        return 0;
    strcpy(path, pidl);
    return 1;
}

/* SHELLEXECUTEINFO up to the last field read here */
typedef struct
{
    int cbSize;
    unsigned int fMask;
    void *hwnd;
    const char *lpVerb;
    const char *lpFile;
    const char *lpParameters;
} SHELLEXECUTEINFO;

int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
    char *argv[64], *parameters = strdup(info->lpParameters ? info->lpParameters : "");
    int argc = 1;
    pid_t pid;
    argv[0] = (char *)info->lpFile;
    for (char *word = strtok(parameters, " "); word != NULL && argc < 63; word = strtok(NULL, " "))
        argv[argc++] = word;
    argv[argc] = NULL;
    argc = posix_spawnp(&pid, info->lpFile, NULL, NULL, argv, environ);
    free(parameters);
    return argc == 0;
}

/* There is no shell to notify. */
void SHChangeNotify(int eventId, unsigned int flags, void *item1, void *item2)
{
}

/*
 * Stand-in for Windows' shell32.dll, with only SHGetSpecialFolderPath and, of its folders, only
 * CSIDL_SYSTEM (the Windows system folder). That folder is the one named by $DIRETORIO_SISTEMA
 * (/tmp/windows/system32 when unset), created when it is missing. The build compiles it with gcc
 * into libshell32.so, the name under which Mono loads shell32.dll.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define CSIDL_SYSTEM 0x25
#define MAX_PATH 260

int SHGetSpecialFolderPath(void *janela, char *caminho, int pasta, int criar)
{
    const char *sistema = getenv("DIRETORIO_SISTEMA");
    char parcial[MAX_PATH];
    char *barra;

    if (pasta != CSIDL_SYSTEM)
        return 0;
    if (sistema == NULL || *sistema == '\0')
        sistema = "/tmp/windows/system32";

    snprintf(parcial, sizeof parcial, "%s", sistema);
    for (barra = strchr(parcial + 1, '/'); barra != NULL; barra = strchr(barra + 1, '/'))
    {
        *barra = '\0';
        mkdir(parcial, 0777);
        *barra = '/';
    }
    mkdir(parcial, 0777);

    snprintf(caminho, MAX_PATH, "%s", sistema);
    return 1;
}

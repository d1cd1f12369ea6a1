/*
 * Stand-in for the Windows print spooler (winspool.drv) as RawPrinterHelper
 * (Funciones.CreaTicket36.cs) calls it: OpenPrinterA, StartDocPrinterA, StartPagePrinter, WritePrinter,
 * EndPagePrinter, EndDocPrinter, ClosePrinter. There is no printer here: every document
 * (print job) is kept as one file in the folder named by the setting VELLELIO_IMPRESION,
 * named <date>_<time>_<pid>_<number>_<printer>.prn and holding exactly the bytes sent.
 * With the setting unset or empty, the folder is /tmp/vellelio-impresion, the default that
 * instalar.sh and scripts/servicios.sh use.
 * Mono reaches it through <dllmap dll="i:winspool.drv" target=".../libwinspool.so"/>.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/stat.h>
#include <sys/time.h>

typedef struct {
    char *pDocName;
    char *pOutputFile;
    char *pDatatype;
} DOC_INFO_1A;

typedef struct {
    char carpeta[1024];
    char impresora[256];
    FILE *trabajo;
} IMPRESORA;

static int numero = 0;

int OpenPrinterA(const char *nombre, void **hPrinter, void *pDefault)
{
    const char *carpeta = getenv("VELLELIO_IMPRESION");
    IMPRESORA *p;
    size_t i;
    (void)pDefault;
    *hPrinter = NULL;
    if (carpeta == NULL || carpeta[0] == '\0')
        carpeta = "/tmp/vellelio-impresion";
    if (nombre == NULL)
        return 0;
    mkdir(carpeta, 0777);
    p = calloc(1, sizeof(IMPRESORA));
    if (p == NULL)
        return 0;
    snprintf(p->carpeta, sizeof p->carpeta, "%s", carpeta);
    snprintf(p->impresora, sizeof p->impresora, "%s", nombre);
    /* The printer name becomes part of a file name. */
    for (i = 0; p->impresora[i]; i++)
        if (p->impresora[i] == '/' || p->impresora[i] == '\\' || p->impresora[i] == ':' || p->impresora[i] == ' ')
            p->impresora[i] = '_';
    *hPrinter = p;
    return 1;
}

int StartDocPrinterA(void *hPrinter, int level, DOC_INFO_1A *docInfo)
{
    IMPRESORA *p = hPrinter;
    char ruta[1600];
    struct timeval ahora;
    struct tm fecha;
    (void)level;
    (void)docInfo;
    if (p == NULL || p->trabajo != NULL)
        return 0;
    gettimeofday(&ahora, NULL);
    localtime_r(&ahora.tv_sec, &fecha);
    snprintf(ruta, sizeof ruta, "%s/%04d%02d%02d_%02d%02d%02d%03d_%d_%d_%s.prn", p->carpeta,
             fecha.tm_year + 1900, fecha.tm_mon + 1, fecha.tm_mday, fecha.tm_hour, fecha.tm_min,
             fecha.tm_sec, (int)(ahora.tv_usec / 1000), (int)getpid(), __sync_add_and_fetch(&numero, 1),
             p->impresora);
    p->trabajo = fopen(ruta, "wb");
    return p->trabajo != NULL;
}

int StartPagePrinter(void *hPrinter)
{
    IMPRESORA *p = hPrinter;
    return p != NULL && p->trabajo != NULL;
}

int WritePrinter(void *hPrinter, const void *datos, int cantidad, int *escritos)
{
    IMPRESORA *p = hPrinter;
    size_t n;
    *escritos = 0;
    if (p == NULL || p->trabajo == NULL || cantidad < 0)
        return 0;
    n = fwrite(datos, 1, (size_t)cantidad, p->trabajo);
    fflush(p->trabajo);
    *escritos = (int)n;
    return n == (size_t)cantidad;
}

int EndPagePrinter(void *hPrinter)
{
    IMPRESORA *p = hPrinter;
    return p != NULL && p->trabajo != NULL;
}

int EndDocPrinter(void *hPrinter)
{
    IMPRESORA *p = hPrinter;
    int ok;
    if (p == NULL || p->trabajo == NULL)
        return 0;
    ok = fclose(p->trabajo) == 0;
    p->trabajo = NULL;
    return ok;
}

int ClosePrinter(void *hPrinter)
{
    IMPRESORA *p = hPrinter;
    if (p == NULL)
        return 0;
    if (p->trabajo != NULL)
        fclose(p->trabajo);
    free(p);
    return 1;
}

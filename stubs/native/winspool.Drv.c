/* Stand-in for the Windows print spooler, winspool.Drv: the calls RawPrinterHelper makes, built
 * as libwinspool.Drv.so beside PrintXP.dll, where Mono looks for it.
 * A queue is a folder in the spool folder that WINSPOOL_DIR names (default: "spool" under the
 * working directory); each document becomes a new file 1.prn, 2.prn, ... in its queue's folder,
 * holding exactly the bytes written to it. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

typedef struct { char *pDocName, *pOutputFile, *pDataType; } DOCINFOA;
typedef struct { char folder[4096]; FILE *doc; } Printer;

int OpenPrinterA(const char *name, Printer **handle, void *defaults)
{
    const char *spool = getenv("WINSPOOL_DIR");
    struct stat st;
    Printer *printer = calloc(1, sizeof *printer);

    snprintf(printer->folder, sizeof printer->folder, "%s/%s", spool && *spool ? spool : "spool", name);
    if (stat(printer->folder, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(printer);
        *handle = NULL;
        return 0;
    }
    *handle = printer;
    return 1;
}

int StartDocPrinterA(Printer *printer, int level, DOCINFOA *info)
{
    char path[4200];
    int job;

    for (job = 1;; job++) {
        snprintf(path, sizeof path, "%s/%d.prn", printer->folder, job);
        printer->doc = fopen(path, "wbx");
        if (printer->doc || errno != EEXIST)
            break;
    }
    return printer->doc ? job : 0;
}

int StartPagePrinter(Printer *printer) { return printer->doc != NULL; }

int EndPagePrinter(Printer *printer) { return printer->doc != NULL; }

int WritePrinter(Printer *printer, const void *bytes, int count, int *written)
{
    *written = printer->doc ? (int)fwrite(bytes, 1, count, printer->doc) : 0;
    return printer->doc && *written == count;
}

int EndDocPrinter(Printer *printer)
{
    int ok = printer->doc && fclose(printer->doc) == 0;
    printer->doc = NULL;
    return ok;
}

int ClosePrinter(Printer *printer)
{
    if (printer->doc)
        fclose(printer->doc);
    free(printer);
    return 1;
}

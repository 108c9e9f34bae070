/*
 * Builds one three-item receipt in two forms. The first form is DocumentPrinter rows, rendered to
 * receipt.png and printed through an installed driver. The second is PRTF command lines, sent as
 * raw ESC/POS bytes to a queue. The Lines array feeds both forms, so an item changed there changes
 * both. The process exit code is the raw job's result, so the driver print never affects it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using CALDEFEN;
using PrintXP.POSPrinter;

namespace Example
{
    /// <summary>
    /// Prints one short receipt three ways: to a PNG, through an installed printer driver, and as
    /// raw ESC/POS bytes to a print queue.
    /// Usage: Example.exe [driver printer] [raw queue]
    /// </summary>
    internal static class Program
    {
        private static readonly string[] Lines = { "COFFEE          3.50", "BAGEL           2.25", "TOTAL           5.75" };

        private static int Main(string[] args)
        {
            // With no arguments, the driver job goes to PrintXP-PDF and the raw job to the Receipt
            // queue.
            string printer = args.Length > 0 ? args[0] : "PrintXP-PDF";
            string queue = args.Length > 1 ? args[1] : "Receipt";

            // The receipt as DocumentPrinter rows.
            var rows = new List<string[]>
            {
                DocumentPrinter.GetContent("FONT", "FONT3"),
                DocumentPrinter.GetContent("FORMAT", "CENTER"),
                DocumentPrinter.GetContent("STR", "", "PRINTXP CAFE"),
                DocumentPrinter.GetContent("FONT", "FONT2"),
                DocumentPrinter.GetContent("FORMAT", "NEAR"),
                DocumentPrinter.GetContent("STR", "LINE1", ""),
            };
            foreach (string line in Lines)
                rows.Add(DocumentPrinter.GetContent("STR", "", line));

            using (var document = new DocumentPrinter(printer, clsPOSPrint.PRINTTYPE.EP500, ""))
            {
                string png = Path.GetFullPath("receipt.png");
                // The PNG is written before the driver check, so receipt.png appears in the
                // working directory even when the printer is not installed.
                document.GetBitmap(rows).Save(png, ImageFormat.Png);
                Console.WriteLine("Rendered the receipt to " + png);

                if (DocumentPrinter.CheckPrintDriver(printer))
                    Console.WriteLine("Printed it through the driver of printer " + printer + ": " +
                        (document.PrintData(rows, 1) == 0 ? "done" : "failed"));
                else
                    Console.WriteLine("Printer " + printer + " is not installed: nothing printed through a driver");
            }

            // The same receipt as PRTF lines, sent as raw ESC/POS bytes.
            var lines = new ArrayList { "PRTF(@)", "PRTF(ALIGN,C)", "PRTF(FONT,1)", "PRINTXP CAFE", "PRTF(FONT,0)", "PRTF(ALIGN,L)" };
            lines.AddRange(Lines);
            // The cut command comes after the items, so the paper is cut below the total.
            lines.Add("PRTF(CUT,F)");
            int sent = new WinRawPrinter(queue, clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1);
            Console.WriteLine(sent == 0
                ? "Sent it as ESC/POS bytes to queue " + queue
                : "Queue " + queue + " refused the ESC/POS job (" + sent + ")");
            // 0 when the queue took the job; any other value is the code WinRawPrinter returned.
            return sent;
        }
    }
}

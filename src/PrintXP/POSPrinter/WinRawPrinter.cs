/*
 * Prints through a Windows printer queue by name. PrintData renders the list with getPrintContent
 * and submits the string once per copy via RawPrinterHelper.SendStringToPrinter, which sends it as
 * a RAW job converted to ANSI bytes. A third overload sends text as given, with no PRTF
 * conversion.
 */
using System;
using CALDEFEN;

namespace PrintXP.POSPrinter
{
    public class WinRawPrinter : POSPrinter
    {
        private CALDEFEN.clsPOSPrint.PRINTTYPE m_prttype;
        // Sign Print Object
        private CALDEFEN.clsSignPrint signPrint = new CALDEFEN.clsSignPrint();

        private string _printerName = "";

        public WinRawPrinter(string printerName, CALDEFEN.clsPOSPrint.PRINTTYPE _prttype, string _strLanguage)
            : base()
        {
            this.m_prttype = _prttype;
            this._printerName = printerName;

            //유효한 프린터인지 체크
            foreach (string as_prtname in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (as_prtname == this._printerName)
                {
                    break;
                }
            }
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy)
        {
            return PrintData(_al, _numcopy, "POS Print");
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy, string docName)
        {
            // Rendering happens outside the try, so a malformed PRTF line throws to the caller
            // instead of returning -1.
            string content = base.getPrintContent(_al, this.m_prttype);

            try
            {
                // Each copy is a separate spool job. A _numcopy of zero or less submits nothing
                // and returns 0.
                for (int i = 0; i < _numcopy; i++)
                {
                    // Return codes: 0 means success, -2 means the spooler refused the job and -1
                    // means an exception.
                    if (!RawPrinterHelper.SendStringToPrinter(this._printerName, content, docName)) return -2;
                }
            }
            catch
            {
                return -1;
            }

            return 0;
        }

        public int PrintData(string text, int _numcopy, string docName)
        {
            try
            {
                // Uses the same return codes as the list overload, and the first refused copy
                // stops the rest.
                for (int i = 0; i < _numcopy; i++)
                {
                    if (!RawPrinterHelper.SendStringToPrinter(this._printerName, text, docName)) return -2;
                }
            }
            catch
            {
                return -1;
            }

            return 0;
        }

    }
}

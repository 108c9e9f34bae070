/*
 * Exception that carries a printer name in PrinterName, which starts as an empty string.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace PrintXP
{
    public class PrintingException : Exception
    {
        public PrintingException()
        {
        }

        private string printerName = string.Empty;
        public string PrinterName
        {
            get { return printerName; }
            set { printerName = value; }
        }
    }

}

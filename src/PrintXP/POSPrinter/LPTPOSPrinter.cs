/*
 * Sends POS print content to a port whose name starts with "LPT" through a CALDEFEN.PrintTool. The
 * constructor checks the name and keeps the printer type, and PrintData renders the list with the
 * base class's getPrintContent before sending one copy per loop.
 */
using System;

namespace PrintXP.POSPrinter
{
    public class LPTPOSPrinter : POSPrinter
    {
        private CALDEFEN.clsPOSPrint.PRINTTYPE m_prttype;
        private CALDEFEN.PrintTool m_prttool;
        private string m_portname = "";
        public LPTPOSPrinter(string _portname, CALDEFEN.clsPOSPrint.PRINTTYPE printerType,string _strLanguage)
            : base()
        {
            // A null, empty or non-LPT port name throws, so a constructed object always has
            // m_prttool set.
            if (!string.IsNullOrEmpty(_portname))
            {
                this.m_prttype = printerType;
                this.m_portname = _portname;
                if (_portname.StartsWith("LPT"))
                {
                    m_prttool = new CALDEFEN.PrintTool();
                }
                else
                {
                    throw new Exception("Port name must start with LPT");
                }
            }
            else
            {
                throw new Exception("Port name must start with LPT");
            }
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy)
        {
            return PrintData(_al, _numcopy, "POS Print");
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy, string docName)
        {
            string content = base.getPrintContent(_al, m_prttype);
            try
            {
                for (int i = 0; i < _numcopy; i++)
                {
                    // A negative result stops the remaining copies and returns -2. A _numcopy of
                    // zero or less sends nothing and returns 0.
                    if (m_prttool.SendToPrint(m_portname, content) < 0) return -2;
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

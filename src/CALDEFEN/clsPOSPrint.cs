using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

using PrintXP.POSPrinter;

using ZENMETOR.Util;

namespace CALDEFEN
{
    /// <summary>
    /// Sends receipt text to a printer by one of three routes: a serial COM port, an LPT port
    /// through PrintTool, or a Windows print queue through RawPrinterHelper.
    /// </summary>
    public class clsPOSPrint : POSPrinter, IDisposable
    {

        private SerialPort m_sport = null;
        private PrintTool m_prttool;

        private bool m_bserial = false;
        private PRINTTYPE m_prttype;
        string m_portname="";

        public enum PRINTTYPE
        {
            EP500,
            WD202,
            LP2844,
            PD3000,
            ZK1515C,
            ETC
        }

        /// <summary>
        /// Serial constructor. The port is set up only when the name starts with "COM" and the port
        /// is present on this machine. Otherwise m_bserial stays false, and PrintData returns -2
        /// for a "COM" name and takes the print-queue route for any other.
        /// </summary>
        public clsPOSPrint(string _portname, int speed, int databit, Parity _pbit, Handshake _handshake, PRINTTYPE _prttype, ZENMETOR.Util.clsConfig.ThreeLetterISORegionName _enmRegion)
        {
            // The region argument is never read here.
            if (_portname.StartsWith("COM"))
            {
                m_prttype = _prttype;
                m_portname = _portname;
                foreach (string str in SerialPort.GetPortNames())
                {
                    if (str == _portname)
                    {
                        m_sport = new SerialPort();
                        m_sport.PortName = _portname;
                        m_sport.BaudRate = speed;
                        m_sport.DataBits = databit;
                        m_sport.Parity = _pbit;
                        m_sport.Handshake = _handshake;

                        m_bserial = true;
                        return;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Non-serial constructor. "LPT..." names go through PrintTool. Any other non-empty name is
        /// treated as a Windows printer queue name. The language argument is never read.
        /// </summary>
        public clsPOSPrint(string _portname, PRINTTYPE _prttype, string _strLanguage)
        {
            if (!string.IsNullOrEmpty(_portname))
            {
                m_prttype = _prttype;
                if (_portname.StartsWith("LPT"))
                {
                    m_prttool = new PrintTool();
                }
                m_portname = _portname;
            }

        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy)
        {
            return PrintData(_al, _numcopy, "POS Print");
        }
        /// <summary>
        /// Returns 0 on success, -1 on any exception, -2 when a send reports failure, and -4 when
        /// the EP500 DSR wait runs out.
        /// </summary>
        public override int PrintData(System.Collections.ArrayList _al, int _numcopy, string docName)
        {
            // Used for EP500 only. It caps the DSR polling at about 50 one-millisecond sleeps,
            // counted for each byte.
            int MAX_SERIALCHK_TIMES = 50;
            if (m_sport == null && (m_portname.StartsWith("COM") || string.IsNullOrEmpty(m_portname))) return -2;

            // The content is built once from the line list and the printer type, then sent again
            // for every copy.
            string temp = getPrintContent(_al, m_prttype);

            if (m_bserial)
            {
                try
                {
                    // Serializes jobs that share this port instance. It is released in finally, on
                    // every return path inside the try.
                    Monitor.Enter(m_sport);

                    if (!m_sport.IsOpen)
                    {
                        try
                        {
                            m_sport.Open();
                        }
                        catch
                        {
                            // One retry: close and reopen. If the second Open also throws, the
                            // outer catch returns -1.
                            m_sport.Close();
                            m_sport.Open();
                        }
                    }

                    for (int id = 0; id < _numcopy; id++)
                    {
                        // Pumps the WinForms message loop between copies so the UI thread keeps
                        // responding during a long serial job. A print run from there closes the
                        // port when it ends, so it is opened again here.
                        Application.DoEvents();
                        if (!m_sport.IsOpen)
                            m_sport.Open();

                        // Encoding.Default is the system ANSI code page, so the same text can give
                        // different bytes on machines with different regional settings.
                        byte[] btemp = System.Text.Encoding.Default.GetBytes(temp);

                        // EP500 gets one byte at a time, and each byte waits for DSR. The printer
                        // signals readiness on that line, so this acts as byte-level flow control.
                        if (m_prttype == PRINTTYPE.EP500)
                        {
                            int COUNT = 0;
                            foreach (byte b in btemp)
                            {
                                COUNT = 0;
                                while (m_sport.DsrHolding == false)
                                {
                                    Thread.Sleep(1);
                                    COUNT++;
                                    // COUNT starts again for each byte, so the 50-tick budget
                                    // covers one wait. Returning here still runs the finally
                                    // block, which closes the port.
                                    if (COUNT > MAX_SERIALCHK_TIMES)
                                    {
                                        Console.WriteLine("Time Out Error");
                                        return -4;
                                    }
                                }
                                m_sport.BaseStream.WriteTimeout = 1500000;
                                m_sport.BaseStream.WriteByte(b);
                                m_sport.BaseStream.Flush();
                            }
                        }
                        else
                        {
                            m_sport.BaseStream.WriteTimeout = 1500000;
                            m_sport.BaseStream.Write(btemp, 0, btemp.Length);
                            m_sport.BaseStream.Flush();
                        }

                    }
                }
                catch
                {
                    return -1;
                }
                finally
                {

                    // The port is closed after every job, successful or not, before another thread
                    // may take it; Dispose frees it.
                    if (m_sport.IsOpen) m_sport.Close();

                    Monitor.Exit(m_sport);
                }
            }
            else
            {
                if (m_prttool != null)
                {
                    try
                    {
                        for (int id = 0; id < _numcopy; id++)
                        {
                            // A negative result from SendToPrint stops the remaining copies and
                            // returns -2.
                            if (m_prttool.SendToPrint(m_portname, temp) < 0) return -2;
                        }
                    }
                    catch
                    {
                        return -1;
                    }
                }
                else
                {
                    try
                    {
                        for (int id = 0; id < _numcopy; id++)
                        {
                            // A false result from the raw spooler stops the remaining copies and
                            // returns -2.
                            if (!RawPrinterHelper.SendStringToPrinter(m_portname, temp, docName)) return -2;
                        }
                    }
                    catch
                    {
                        return -1;
                    }
                }
            }

            return 0;
        }

        #region IDisposable 멤버

        /// <summary>
        /// Only the serial port holds a resource here. PrintTool and the queue route keep nothing
        /// open between calls.
        /// </summary>
        public void Dispose()
        {
            if (m_sport != null)
            {
                m_sport.Dispose();
            }
        }
        #endregion
    }
}

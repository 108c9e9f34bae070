/*
 * Sends page commands to a pager device over a serial port and reports a value from its replies.
 * SendPager clears the reply buffer, opens the port on first use through Pager_Init and writes the
 * page command. Pager_Init builds a new port, attaches the receive handler, applies settings
 * parsed from a comma-separated string, opens it and sends "ECHO0" with CRLF. Incoming text piles
 * up in Res_serial, and once it holds "SCPG," the field after that comma is raised through
 * PagerEvent.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace PrintXP
{
    internal class clsPOSPager
    {
        public delegate void PagerEventHandler(string res);
        public event PagerEventHandler PagerEvent;

        /// <summary>
        /// Reply buffer; the handler appends to it and only SendPager clears it.
        /// </summary>
        private string Res_serial = "";

        SerialPort p_serial;
        /// <summary>
        /// Settings as a comma-separated list of baud, parity, data bits, stop bits and handshake,
        /// for example "9600,None,8,One,None".
        /// </summary>
        string m_portprop = "";
        string m_portname = "";

        public clsPOSPager(string _portname, string _type)
        {
            m_portname = _portname;
            m_portprop = _type;
        }

        /// <summary>
        /// Builds a new port on every call. If the port name or the settings are empty, the port
        /// opens with SerialPort defaults.
        /// </summary>
        private void Pager_Init()
        {
            p_serial = new SerialPort();
            p_serial.DataReceived += new SerialDataReceivedEventHandler(p_serial_DataReceived);
            if (this.m_portprop != "" && this.m_portname != "")
            {
                p_serial.PortName = this.m_portname;
                p_serial.BaudRate = 9600;
                p_serial.Parity = Parity.None;
                p_serial.DataBits = 8;
                p_serial.StopBits = StopBits.One;
                p_serial.Handshake = Handshake.None;

                // Fewer than five fields, or a baud or data-bit value that is not a number, throws
                // here, outside the try, and reaches SendPager's caller. A name that no case
                // matches keeps the 9600, None, 8, One, None values set above.
                string[] prop = m_portprop.Split(',');

                p_serial.BaudRate = Convert.ToInt32(prop[0]);

                switch (prop[1])
                {
                    case "None":
                        p_serial.Parity = Parity.None;
                        break;
                    case "Even":
                        p_serial.Parity = Parity.Even;
                        break;
                    case "Mark":
                        p_serial.Parity = Parity.Mark;
                        break;
                    case "Odd":
                        p_serial.Parity = Parity.Odd;
                        break;
                    case "Space":
                        p_serial.Parity = Parity.Space;
                        break;
                }

                p_serial.DataBits = Convert.ToInt32(prop[2]);

                switch (prop[3])
                {
                    case "One":
                        p_serial.StopBits = StopBits.One;
                        break;
                    case "None":
                        p_serial.StopBits = StopBits.None;
                        break;
                    case "OnePointFive":
                        p_serial.StopBits = StopBits.OnePointFive;
                        break;
                    case "Two":
                        p_serial.StopBits = StopBits.Two;
                        break;
                }

                switch (prop[4])
                {
                    case "None":
                        p_serial.Handshake = Handshake.None;
                        break;
                    case "RequestToSend":
                        p_serial.Handshake = Handshake.RequestToSend;
                        break;
                    case "RequestToSendXOnXOff":
                        p_serial.Handshake = Handshake.RequestToSendXOnXOff;
                        break;
                    case "XOnXOff":
                        p_serial.Handshake = Handshake.XOnXOff;
                        break;
                }
            }

            // Failures to open or to send ECHO0 are ignored; a port left closed makes the Write in
            // SendPager throw.
            try
            {
                p_serial.Open();
                string StrCMD = "ECHO0\r\n";
                byte[] byteCMD = Encoding.ASCII.GetBytes(StrCMD);
                try
                {

                    p_serial.Write(byteCMD, 0, byteCMD.Length);
                }
                catch
                {
                }
            }
            catch { }
        }

        /// <summary>
        /// Attached to the port's DataReceived by Pager_Init.
        /// </summary>
        private void p_serial_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int ibytesToRead = p_serial.BytesToRead;
            if (ibytesToRead > 0)
            {
                byte[] byteRead = new byte[ibytesToRead];
                int resLength = 0;
                try
                {
                    resLength = p_serial.Read(byteRead, 0, byteRead.Length);
                    Res_serial += Encoding.ASCII.GetString(byteRead, 0, resLength);

                    // Example: a buffer of "SCPG,0123,OK" raises PagerEvent with "0123". Until
                    // "SCPG," with its comma arrives, Substring gets -1 and throws, which is
                    // ignored, and the next chunk tries again. The buffer is not cleared here, so
                    // later chunks raise the event again with the first SCPG's field.
                    if (Res_serial.IndexOf("SCPG") > -1)
                    {
                        try
                        {
                            if (Res_serial.Substring(Res_serial.IndexOf("SCPG,")).Trim().Split(',')[1] != "")
                            {
                                PagerEvent(Res_serial.Substring(Res_serial.IndexOf("SCPG,")).Trim().Split(',')[1]);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the port lazily on first use. The fixed command layout is
        /// "CPG,&lt;number&gt;,03,1" followed by CRLF. A port that did not open, or a failed
        /// write, throws to the caller.
        /// </summary>
        public void SendPager(string Pagerno)
        {
            // Cleared before each page, so the handler looks only at replies that arrive after
            // this page.
            Res_serial = "";
            if (p_serial == null || !p_serial.IsOpen) Pager_Init();
            string StrCMD = "CPG," + Pagerno + ",03,1\r\n";
            byte[] byteCMD = Encoding.ASCII.GetBytes(StrCMD);
            p_serial.Write(byteCMD, 0, byteCMD.Length);
        }

    }
}

/*
 * Reads weights from serial scales chosen by model name, in two ways. For AB6702 and AB6712,
 * ReadWeight writes a request, blocks until the reply ends with character code 3, then parses the
 * number and returns it through dweight. For CAS-SW-I, OpenWeight attaches sport_DataReceived and
 * ReadWeight only sends character code 5 and returns 0. The handler later answers an ACK with
 * character code 17, then raises Notify with the weight from the reply frame and closes and
 * disposes the port, so the next ReadWeight opens a new one. GetSerialPortSetting stands apart: it
 * returns a configured, unopened port for a model and keeps no state.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using PrintXP;
using PrintXP.WeightScale;

namespace CALDEFEN
{
    /// <summary>
    /// Return codes shared by OpenWeight and ReadWeight: 0 for success, -2 for an exception, -3 for
    /// a model not handled or an empty reply, -4 for a reply that does not parse.
    /// </summary>
    public class clsPOSScale
    {
        /// <summary>
        /// Raised on the serial port's event thread, not the caller's, with the CAS-SW-I weight, or
        /// with 0 when handling the reply fails.
        /// </summary>
        public event NotifyEventHandler Notify;
		public delegate void NotifyEventHandler(double res);

        public double res;
        
        private string m_portname = "";
        private string m_modelname = "";

        /// <summary>
        /// Replaced by OpenWeight, the only place this object's model settings are applied; set to
        /// null by CloseWeight and after each CAS-SW-I frame.
        /// </summary>
        SerialPort sport = new SerialPort();
        /// <summary>
        /// Receive buffer for CAS-SW-I replies, filled and cleared only by sport_DataReceived.
        /// </summary>
        public string temp = "";

        /// <summary>
        /// A new model changes the request ReadWeight sends at once, but the port settings only
        /// after the next OpenWeight.
        /// </summary>
        public string _type
        {
            get
            {
                return m_modelname;
            }
            set
            {
                m_modelname = value;
            }
        }

        /// <summary>
        /// Returns a new configured port that has not been opened, or null for a model not listed
        /// or when a setter throws; the caller owns it and must open it.
        /// </summary>
        public static SerialPort GetSerialPortSetting(string portname, string modelname)
        {
            SerialPort sp = new SerialPort(portname);
            if (sp != null && sp.IsOpen)
            {
                sp.Close();
                sp.Dispose();
                sp = null;

                return null;
            }

            try
            {
                // Two groups of settings. AB6702, AB6710 and the CAS-SW-n lb and oz names use 9600
                // baud, even parity, 7 data bits and 5-second read and write timeouts; AB6712,
                // CAS-SW-I and RadWag PS1200.R2 use 9600 baud, no parity, 8 data bits and a
                // 1-second read timeout. Names must match exactly, case included.
                switch (modelname)
                {
                    case "AB6702":
                    case "AB6710":
                    case "CAS-SW-5-lb":
                    case "CAS-SW-5-oz":
                    case "CAS-SW-10-lb":
                    case "CAS-SW-10-oz":
                    case "CAS-SW-20-lb":
                    case "CAS-SW-20-oz":
                    case "CAS-SW-50-lb":
                    case "CAS-SW-50-oz":

                        sp.PortName = portname;
                        sp.BaudRate = 9600;
                        sp.Parity = Parity.Even;
                        sp.DataBits = 7;
                        sp.StopBits = StopBits.One;
                        sp.Handshake = Handshake.None;
                        sp.ReadTimeout = 5000;
                        sp.WriteTimeout = 5000;
                        break;

                    case "AB6712":

                        sp.PortName = portname;
                        sp.BaudRate = 9600;
                        sp.Parity = Parity.None;
                        sp.DataBits = 8;
                        sp.StopBits = StopBits.One;
                        sp.Handshake = Handshake.None;
                        sp.ReadTimeout = 1000;
                        break;
                    case "CAS-SW-I":

                        sp.PortName = portname;
                        sp.BaudRate = 9600;
                        sp.Parity = Parity.None;
                        sp.DataBits = 8;
                        sp.StopBits = StopBits.One;
                        sp.Handshake = Handshake.None;
                        sp.ReadTimeout = 1000;
                        break;

                    case "RadWag PS1200.R2":
                        sp.PortName = portname;
                        sp.BaudRate = 9600;
                        sp.Parity = Parity.None;
                        sp.DataBits = 8;
                        sp.StopBits = StopBits.One;
                        sp.Handshake = Handshake.None;
                        sp.ReadTimeout = 1000;
                        break;

                    default:
                        return null;
                }

                return sp;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return null;
            }

        }
        public clsPOSScale(string _portname, string _type)
        {
            m_portname = _portname;
            m_modelname = _type;
        }

        /// <summary>
        /// Only AB6702, AB6712 and CAS-SW-I are handled here; any other model, AB6710 among them,
        /// returns -3 with the new port left closed. A failed Open, such as for a port name that is
        /// absent or in use, returns -2.
        /// </summary>
        public int OpenWeight()
        {
            // An open port is closed and disposed first, so its name is free for the new port's
            // Open.
            if (sport != null)
            {
                if (sport.IsOpen)
                {
                    sport.Close();
                    sport.Dispose();
                    sport = null;
                }
            }
            sport = new SerialPort();
            try
            {
                int ret = -100;
                switch (m_modelname)
                {
                    case "AB6702":

                        sport.PortName = m_portname;
                        sport.BaudRate = 9600;
                        sport.Parity = Parity.Even;
                        sport.DataBits = 7;
                        sport.StopBits = StopBits.One;
                        sport.Handshake = Handshake.None;
                        sport.ReadTimeout = 1000;
                        sport.Open();
                        ret = 0; 
                        break;

                    case "AB6712":

                        sport.PortName = m_portname;
                        sport.BaudRate = 9600;
                        sport.Parity = Parity.None;
                        sport.DataBits = 8;
                        sport.StopBits = StopBits.One;
                        sport.Handshake = Handshake.None;
                        sport.ReadTimeout = 1000;
                        sport.Open();
                        ret = 0; 
                        break;
                    case "CAS-SW-I":
                        // The handler is attached before Open so an early reply is not missed;
                        // only this model reads its reply asynchronously.
                        sport.DataReceived += new SerialDataReceivedEventHandler(sport_DataReceived);
                        sport.PortName = m_portname;
                        sport.BaudRate = 9600;
                        sport.Parity = Parity.None;
                        sport.DataBits = 8;
                        sport.StopBits = StopBits.One;
                        sport.Handshake = Handshake.None;
                        sport.ReadTimeout = 1000;
                        sport.Open();
                        return 0; 

                    default:
                        ret = -3; 
                        break;
                }
                return ret;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);

                return -2;
            }
        }

        /// <summary>
        /// The CAS-SW-I port stays open because its handler closes it after the reply. For other
        /// models a null sport, as after an earlier CloseWeight, makes IsOpen throw and the method
        /// returns -1.
        /// </summary>
        public int CloseWeight()
        {
            try
            {
                if (this.m_modelname != "CAS-SW-I" && sport.IsOpen)
                {
                    sport.Close();
                    sport.Dispose();
                    sport = null;
                }
                return 0;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// The code is returned and the weight goes out through dweight. A polled request with no
        /// reply within the port's 1-second read timeout throws in ReadTo and gives -2.
        /// </summary>
        public int ReadWeight(ref double dweight)
        {
            try
            {
                int ret = -100;
                // Local buffer, kept apart from the field of the same name that sport_DataReceived
                // fills.
                String temp = "";
                if (sport == null || !sport.IsOpen)
                {
                    // OpenWeight's result is not checked; if it failed, the Write that follows
                    // throws and -2 is returned.
                    OpenWeight();
                }

                switch (m_modelname)
                {
                    case "AB6702":
                        sport.Write("W");
                        sport.Write("\r");
                        // ReadTo blocks until character code 3 arrives and returns the text before
                        // it, without that character.
                        temp = sport.ReadTo(Convert.ToString((char)3));
                        ret = 0; 
                        break;

                    case "AB6712":

                        sport.Write("W" + System.Environment.NewLine);
                        temp = sport.ReadTo(Convert.ToString((char)3));
                        ret = 0; 
                        break;

                    case "CAS-SW-I":

                        // OpenWeight, or the check above, has usually opened the port already.
                        if (!sport.IsOpen)
                        {
                            sport.Open();
                        }

                        // Only the request goes out; dweight is left unchanged and the weight
                        // arrives later through Notify.
                        sport.Write(Convert.ToString((char)5));
                        return 0; 

                    default:
                        dweight = -1;
                        ret = -3; 
                        break;
                }

                if (!string.IsNullOrEmpty(temp))
                {
                    // The reply must contain a CR. Otherwise dweight is left untouched and -4 is
                    // returned.
                    String[] word = temp.Split('\r');
                    if (word.Length != 1)
                    {
                        // Substring throws when the trimmed first part is shorter than two
                        // characters, and the method then returns -2.
                        Console.Write(word[0]);
                        // The last two characters, taken as the unit, are cut off before parsing.
                        // Example: "  12.34kg" gives 12.34, whatever the culture.
                        if (!Double.TryParse(word[0].Trim().Substring(0, word[0].Trim().Length - 2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dweight))
                        {
                            ret = -4;
                        }
                    }
                    else
                    {
                        ret = -4;
                    }
                }
                else
                {
                    // The default case also ends here, since its temp stays empty, so an unknown
                    // model gives dweight -1 and -3 as well.
                    dweight = -1;
                    ret = -3;
                }


                return ret;

            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);

                return -2;
            }

        }
        /// <summary>
        /// Runs on the port's event thread. A frame that begins with character code 1 but has fewer
        /// than 14 characters so far stays in temp until later data makes it long enough.
        /// </summary>
        private void sport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                byte[] strBuff = null;
                int resSize = 0;

                if (sport.BytesToRead > 0)
                {

                    strBuff = new byte[sport.BytesToRead];
                    // Reads the count seen just before; bytes that arrive meanwhile trigger
                    // another call.
                    resSize = sport.Read(strBuff, 0, strBuff.Length);

                    temp += Encoding.ASCII.GetString(strBuff, 0, resSize);



                    // Only the first buffered character is checked. What starts with neither ACK nor
                    // SOH is dropped, so the next ACK or frame is read.
                    if (temp[0] == (char)6)
                    {
                        temp = "";
                        sport.Write(Convert.ToString((char)17));
                    }
                    else if (temp[0] == (char)1 && temp.Length >= 14)
                    {
                        // The weight is the six characters at indexes 4 to 9 of the frame,
                        // converted by clsUtil.str2float.
                        try
                        {
                            try
                            {
                                // Throws, and is swallowed, when nobody is subscribed to Notify. A
                                // value that does not parse is reported as 0, as errors are below.
                                Notify(ZENMETOR.Util.clsUtil.str2float(temp.Substring(4, 6), false));
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            // After one frame the port is gone, so each CAS-SW-I reading needs a
                            // new ReadWeight, which finds sport null and reopens it through
                            // OpenWeight.
                            temp = "";
                            if (sport != null)
                            {
                                sport.Close();
                                sport.Dispose();
                                sport = null;
                            }
                        }
                    }
                    else if (temp[0] != (char)1)
                    {
                        temp = "";
                    }
                }
            }
            catch
            {
                // Any failure while reading the port, such as a port already closed or null, is
                // reported as a weight of 0.
                Notify(0);
            }

        }
    }
}

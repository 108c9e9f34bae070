/*
 * Prints over a serial port. The constructor accepts only a "COM" name that the system currently
 * lists, and configures a SerialPort without opening it. PrintData renders the list with
 * getPrintContent, locks the port object, opens it and writes each copy in one of four ways chosen
 * by printer type. It then closes the port and releases the lock in a finally block.
 * GetContentByte turns the text into bytes in a code page picked by the language string given to
 * the constructor.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Threading;
using CALDEFEN;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrintXP.POSPrinter
{
    /// <summary>
    /// Serial Printer Class
    /// </summary>
    public class SerialPOSPrinter : POSPrinter, IDisposable
    {

        private SerialPort serialPort;

        private CALDEFEN.clsPOSPrint.PRINTTYPE m_prttype;

        // Sign Print Object
        private CALDEFEN.clsSignPrint signPrint = new CALDEFEN.clsSignPrint();


        private string portName = "";

        private string m_strLanguage = string.Empty;

        public SerialPOSPrinter(string _portname, int speed, int databit, Parity _pbit, Handshake _handshake, CALDEFEN.clsPOSPrint.PRINTTYPE _prttype, string _strLanguage)
            : base()
        {
            // The name must start with "COM" and exactly equal one of SerialPort.GetPortNames.
            // Otherwise the constructor throws, so a constructed object always has serialPort set.
            if (_portname.StartsWith("COM"))
            {
                this.m_prttype = _prttype;
                this.portName = _portname;
                this.m_strLanguage = _strLanguage;
                //유효한 포트네임인지 체크
                string[] ports = SerialPort.GetPortNames();
                foreach (string port in ports)
                {
                    if (port == _portname)
                    {

                        // Stop bits keep the SerialPort default unless PrintData sets them for
                        // ZK1515C.
                        this.serialPort = new SerialPort();
                        this.serialPort.PortName = _portname;
                        this.serialPort.BaudRate = speed;
                        this.serialPort.DataBits = databit;
                        this.serialPort.Parity = _pbit;
                        this.serialPort.Handshake = _handshake;
                        break;
                    }
                }
                if (this.serialPort == null)
                {
                    throw new Exception(_portname + " Port Not Found");
                }
            }
            else
            {
                throw new Exception("Port Name must begin with COM");
            }
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy)
        {
            return this.PrintData(_al, _numcopy, "POS Print");
        }

        public override int PrintData(System.Collections.ArrayList _al, int _numcopy, string docName)
        {
            int dsrTime = 50;
            if (this.serialPort == null && this.portName.StartsWith("COM") && string.IsNullOrEmpty(this.portName)) return -2;
            // getPrintContent runs outside the try, so a malformed PRTF line throws to the caller
            // rather than returning -1.
            string content = base.getPrintContent(_al, this.m_prttype);
            try
            {
                //동기적 처리
                Monitor.Enter(this.serialPort);

                if (!serialPort.IsOpen)
                {
                    // If Open fails, the port is closed and opened once more. A second failure
                    // falls to the outer catch and returns -1.
                    try
                    {
                        if (m_prttype == clsPOSPrint.PRINTTYPE.ZK1515C)
                            this.serialPort.StopBits = StopBits.One;
                        serialPort.Open();
                    }
                    catch
                    {
                        serialPort.Close();
                        serialPort.Open();
                    }

                }
                for (int i = 0; i < _numcopy; i++)
                {
                    // Pumps Windows messages between copies so the UI stays responsive during long
                    // serial writes. This allows re-entrant UI events to run during the call, and a
                    // print among them closes the port when it ends, so it is opened again here.
                    Application.DoEvents();
                    if (!this.serialPort.IsOpen)
                        this.serialPort.Open();
                    // The bytes are recomputed for every copy, and the PD3000 and ZK1515C branches
                    // don't use them.
                    byte[] content_byte_array = this.GetContentByte(content, m_strLanguage);
                    if (this.m_prttype == CALDEFEN.clsPOSPrint.PRINTTYPE.PD3000)
                    {
                        // PD3000 writes two control characters and then only the second list
                        // element, _al[1], not the rendered content. A list with fewer than two
                        // elements throws and returns -1. SerialPort.Write(string) encodes with
                        // the port's Encoding, not with GetContentByte.
                        this.serialPort.Write(new string((char)31, 1));
                        this.serialPort.Write(new string((char)17, 1));
                        this.serialPort.Write(_al[1].ToString());
                        this.serialPort.BaseStream.WriteTimeout = 1500000;
                        this.serialPort.BaseStream.Flush();
                    }
                    else if (this.m_prttype == CALDEFEN.clsPOSPrint.PRINTTYPE.ZK1515C)
                    {

                        // ZK1515C first runs ClearData at 1200 baud, then reopens the port at 2400
                        // and writes the trimmed content as a string. The port is closed after
                        // each copy and the next copy reopens it above. The changed baud rate
                        // stays on the port object for later calls.
                        ClearData();
                        if (!this.serialPort.IsOpen)
                            this.serialPort.Open();

                        this.serialPort.BaudRate = 2400;

                        this.serialPort.Write(content.Trim());
                        this.serialPort.Close();


                    }
                    else if (this.m_prttype != CALDEFEN.clsPOSPrint.PRINTTYPE.EP500)
                    {
                        int count = 0;
                        // Other non-EP500 printers get these three bytes first, then the content
                        // one byte at a time.
                        byte[] printstart = { 0x02, 0x06, 0x0E };
                        this.serialPort.Write(printstart, 0, printstart.Length);

                        foreach (byte data in content_byte_array)
                        {
                            // While DSR is held, waiting lasts about 1 ms per loop. The count starts
                            // again for each byte, so the limit of 50 covers one wait. Exceeding it
                            // returns -4.
                            count = 0;
                            while (serialPort.DsrHolding)
                            {
                                System.Threading.Thread.Sleep(1);
                                count++;

                                if (count > dsrTime)
                                {
                                    Console.WriteLine("Time Out Error");
                                    // Returning from inside the try still runs the finally, so the
                                    // port is closed and the lock released.
                                    return -4;
                                }
                            }
                            this.serialPort.BaseStream.WriteTimeout = 1500000;
                            this.serialPort.BaseStream.WriteByte(data);
                            this.serialPort.BaseStream.Flush();
                        }
                    }
                    else
                    {
                        // EP500 gets the whole byte array in one write with no DSR check.
                        // WriteTimeout is in milliseconds, so 1500000 allows 1500 seconds.
                        this.serialPort.BaseStream.WriteTimeout = 1500000;
                        this.serialPort.BaseStream.Write(content_byte_array, 0, content_byte_array.Length);
                        this.serialPort.BaseStream.Flush();
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception, including a port that won't open, ends all copies and returns -1.
                Console.WriteLine(e.Message);
                return -1;
            }
            finally
            {
                // Close runs before Exit, so another thread opens the port only after this call has
                // closed it.
                if (this.serialPort.IsOpen)
                {
                    this.serialPort.Close();
                }
                Monitor.Exit(this.serialPort);
            }

            return 0;
        }


        /// <summary>
        /// Switches to 1200 baud, writes a fixed ten-character string and closes the port. Any
        /// failure is ignored, so ZK1515C printing goes on regardless.
        /// </summary>
        private void ClearData()
        {
            try
            {
                if (!serialPort.IsOpen)
                    this.serialPort.Open();


                this.serialPort.BaudRate = 1200;
                this.serialPort.Write("1234567890");
                this.serialPort.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Picks the code page from the language string. An unknown or empty value falls back to
        /// Encoding.Default.
        /// </summary>
        private byte[] GetContentByte(string _strContent, string m_strLanguage)
        {

            // 아랍어를 윈도우즈를 통해서 옵니다. => Arabic Code Page ( 1256 )
            if (m_strLanguage == "ARA")
            {
                byte[] tmp_content_byte_array = System.Text.Encoding.GetEncoding(1256).GetBytes(_strContent);
                List<byte> content_byte_array = new List<byte>();
                bool Start = false;
                List<byte> tmpReverseArabicChar = null;

                // Bytes below 127 pass through unchanged. Each run of bytes at 127 or above is
                // collected and written out reversed when the next lower byte arrives, so 41 C7 E1
                // 20 becomes 41 E1 C7 20. A space ends a run, so a phrase of several Arabic words
                // is reversed word by word, not as a whole.
                for (int i = 0; i < tmp_content_byte_array.Length; i++)
                {
                    if (tmp_content_byte_array[i] < 127)
                    {
                        if (Start)
                        {
                            tmpReverseArabicChar.Reverse();
                            content_byte_array.AddRange(tmpReverseArabicChar);
                            content_byte_array.Add(tmp_content_byte_array[i]);
                            Start = false;
                            tmpReverseArabicChar = null;
                        }
                        else
                        {
                            content_byte_array.Add(tmp_content_byte_array[i]);
                        }
                    }
                    else
                    {
                        Start = true;
                        if (tmpReverseArabicChar == null)
                        {
                            tmpReverseArabicChar = new List<byte>();
                        }
                        tmpReverseArabicChar.Add(tmp_content_byte_array[i]);
                    }

                }

                // A run at the very end of the text has no following byte to close it, so it is
                // flushed here.
                if (Start && tmpReverseArabicChar != null)
                {
                    tmpReverseArabicChar.Reverse();
                    content_byte_array.AddRange(tmpReverseArabicChar);
                }

                return content_byte_array.ToArray();
            }
            //  일본어를 윈도우즈를 통해서 옵니다. => Japanese Shift-JIS  ( 932 )
            else if (m_strLanguage == "JAP")
            {

                return System.Text.Encoding.GetEncoding(932).GetBytes(_strContent);
            }
            //  중국어를 윈도우즈를 통해서 옵니다. => Chinese (PRC, Singapore) ( 936 )
            else if (m_strLanguage == "CHI")
            {
                return System.Text.Encoding.GetEncoding(936).GetBytes(_strContent);
            }
            // 대만어를 윈도우즈를 통해서 옵니다.  Chinese (Taiwan; Hong Kong SAR, PRC) ( 950 )
            else if (m_strLanguage == "CHT")
            {
                return System.Text.Encoding.GetEncoding(950).GetBytes(_strContent);
            }
            // Default Charmap
            else
            {
                return System.Text.Encoding.Default.GetBytes(_strContent);
            }

        }

        #region IDisposable 멤버

        /// <summary>
        /// Disposes the serial port if one was created. The field itself is left set.
        /// </summary>
        public void Dispose()
        {
            if (serialPort != null)
            {
                this.serialPort.Dispose();
            }
        }

        #endregion
    }
}

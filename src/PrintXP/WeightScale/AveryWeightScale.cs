/*
 * Reads weights from a serial scale whose replies hold a number, a unit name and a status code.
 * The constructors open the port at once through initSerialport, except when an unknown port name
 * leaves it unset. Each DataReceived waits the bump-bar delay, reads all waiting text, parses it
 * into a WeightInfo and stores it through CurrentWeightInfo, which raises WeightChanged only when
 * the value differs; ResponseReceived is then raised with the raw text. QueryWeightScale writes
 * "W" and CR to ask for a reading, and the answer comes back through the same handler.
 */
using System;
using System.Globalization;
using System.IO.Ports;


namespace PrintXP.WeightScale
{
    /// <summary>
    /// For Avery Weight System
    /// </summary>
    public class AveryWeightScale : IWeightScale, IDisposable
    {
        #region Enums

        public enum BaudRate
        {
            Br2400 = 2400,
            Br4800 = 4800,
            Br9600 = 9600,
            Br19200 = 19200
        }

        public enum DataBits
        {
            Seven = 7,
            Eight = 8
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// True only after Open succeeds; while it is false the handler, Close and QueryWeightScale
        /// do nothing.
        /// </summary>
        protected bool _serialReady;

        #endregion

        #region Protected Fields
        protected string _portName;

        protected WeightInfo.WeightUnit _scaleunit;
        protected SerialPort sport;
        /// <summary>
        /// Milliseconds the handler sleeps before reading, so more of a reply can arrive first;
        /// zero or less skips the wait.
        /// </summary>
        protected int _bumbBarDelay = 50;

        protected WeightInfo _currentWeightInfo;

        protected string _receivedData;

        #endregion

        #region Events
        /// <summary>
        /// Both events are raised on the port's event thread.
        /// </summary>
        public event WeightChangedEventHandler WeightChanged;
        protected virtual void OnResponseReceived(WeightScaleResponseArgs e)
        {
            if (ResponseReceived != null)
            {
                ResponseReceived(this, e);
            }
        }
        public event WeightScaleReponseReceivedEventHandler ResponseReceived;
        #endregion

        #region Properties
        public WeightInfo.WeightUnit ScaleUnit
        {
            get { return _scaleunit; }
            set { _scaleunit = value; }
        }
        /// <summary>
        /// For CurrentWeightInfo
        /// </summary>
        public WeightInfo CurrentWeightInfo
        {
            get { return _currentWeightInfo; }
            // A null value is ignored. The first reading always raises WeightChanged; later ones
            // do only when CompareTo reports a difference.
            protected set
            {
                if (value == null)
                    return;

                //For Weight Changed Event                
                if (_currentWeightInfo == null || _currentWeightInfo.CompareTo(value) != 0)
                {
                    _currentWeightInfo = value;
                    OnWeightChanged(new WeightChangedArgs(_currentWeightInfo));
                }
            }
        }


        /// <summary>
        /// Receiced Weight Scale Data
        /// </summary>
        public string ReceivedData
        {
            get { return _receivedData; }
        }
        public int BumpBarDelay
        {
            get
            {
                return _bumbBarDelay;
            }
            set
            {
                _bumbBarDelay = value;
            }
        }

        /// <summary>
        /// Property For COM Port Name
        /// </summary>
        public string PortName
        {
            get
            {
                return _portName;
            }
            set
            {
                _portName = value;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// A new SerialPort with its default settings, pounds and a 50 ms delay; it is opened at
        /// once, so a port that cannot open throws here.
        /// </summary>
        public AveryWeightScale()
            : this(new SerialPort(), WeightInfo.WeightUnit.lb, 50)
        {

        }

        /// <summary>
        /// A name missing from SerialPort.GetPortNames leaves sport null and _serialReady false, so
        /// nothing is read and Close and QueryWeightScale do nothing. Read and write timeouts are 5
        /// ms.
        /// </summary>
        public AveryWeightScale(string portName, BaudRate bRate, Parity parity, DataBits dataBits, StopBits stopBits, WeightInfo.WeightUnit weightunit, int bumpDelay)
        {
            if (checkPortName(portName))
            {
                this.sport = new System.IO.Ports.SerialPort();
                this.sport.PortName = portName;
                this.sport.BaudRate = (int)bRate;
                this.sport.Parity = parity;
                this.sport.DataBits = (int)dataBits;
                this.sport.StopBits = stopBits;
                this.sport.WriteTimeout = 5;
                this.sport.ReadTimeout = 5;
                this.sport.ReadBufferSize = 4096;
                this._scaleunit = weightunit;
                this._bumbBarDelay = bumpDelay;
                initSerialport();
            }
        }

        /// <summary>
        /// Exact match, case included, against the names the system reports.
        /// </summary>
        private bool checkPortName(string portName)
        {
            foreach (string str in SerialPort.GetPortNames())
            {
                if (str == portName)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The given port keeps its own settings; it is opened here.
        /// </summary>
        public AveryWeightScale(SerialPort port, WeightInfo.WeightUnit weightunit, int bumpDelay)
        {
            this.sport = port;
            this._bumbBarDelay = bumpDelay;
            this._scaleunit = weightunit;
            initSerialport();
        }

        /// <summary>
        /// The handler is attached before Open so no data is missed, and ReadExisting then drops
        /// whatever was already buffered. If Open throws, _serialReady stays false, the handler
        /// stays attached, and the exception reaches the constructor's caller.
        /// </summary>
        protected void initSerialport()
        {
            this.sport.DataReceived += new SerialDataReceivedEventHandler(sport_DataReceived);
            try
            {
                this.sport.Open();
                _serialReady = true;
                this.sport.ReadExisting();
            }
            catch (Exception e)
            {
                this._serialReady = false;
                throw e;
            }
        }
        /// <summary>
        /// For Weight System Constructor
        /// </summary>
        /// <param name="portName">Weight System COM Port Name</param>
        public AveryWeightScale(string portName, int bumpDelay)
            : this(portName, BaudRate.Br9600, Parity.None, DataBits.Eight, StopBits.One, WeightInfo.WeightUnit.lb, bumpDelay)
        {
        }
        #endregion

        #region AveryWeightScale Weight SerialPort Data Received
        /// <summary>
        /// _receivedData holds only this call's text, so a reply split across two calls is parsed
        /// as two separate pieces.
        /// </summary>
        private void sport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (_serialReady)
            {
                if (_bumbBarDelay > 0)
                {
                    System.Threading.Thread.Sleep(_bumbBarDelay);
                }
                if (sport.IsOpen)
                {
                    try
                    {
                        this._receivedData = sport.ReadExisting();
                    }
                    catch (InvalidOperationException)
                    {
                        // Close, on another thread, shut the port after the check above.
                        return;
                    }
                    WeightInfo winfo = parseWeightInfo(this._receivedData, this._scaleunit);
                    CurrentWeightInfo = winfo;
                    WeightScaleResponseArgs arg = new WeightScaleResponseArgs();
                    arg.WeightInfo = winfo;
                    arg.ReceivedData = _receivedData;
                    OnResponseReceived(arg);
                }
            }


        }

        /// <summary>
        /// The number is the trimmed text before the first match of the unit name in capitals; dec
        /// counts the characters after the first '.', and only when '.' is not first. Example:
        /// "12.50LB S00" with unit lb gives numeric "12.50", dec 2, weight 12.5 and status Stable.
        /// Text without the unit name gives weight 0 and dec 0.
        /// </summary>
        protected virtual WeightInfo parseWeightInfo(string wstring, WeightInfo.WeightUnit unit)
        {
            string sunit = unit.ToString().ToUpper();
            string wstr = wstring.ToUpper();
            int idx = wstr.Trim().IndexOf(sunit);
            string numeric = "";
            if (idx >= 0)
            {
                numeric = wstr.Trim().Substring(0, idx);
            }


            WeightInfo wi;
            double dweight = 0;
            WeightInfo.ScaleStatus status = WeightInfo.ScaleStatus.Unknown;
            int dec;
            if (numeric.IndexOf(".") > 0)
            {
                dec = numeric.Substring(numeric.IndexOf(".")).Length - 1;
            }
            else
            {
                dec = 0;
            }
            // Checks run in order and later matches win: S10 gives Unstable, S11 or S01 gives
            // UnderCapacity, then at most one of OverCapacity for S12 or S02, Stable for S00 and
            // Zeroed for S20. With no code the status stays Unknown.
            if (wstr.Contains("S10"))
            {
                status = WeightInfo.ScaleStatus.Unstable;
            }
            if (wstr.Contains("S11") || wstr.Contains("S01"))
            {
                status = WeightInfo.ScaleStatus.UnderCapacity;
            }
            if (wstr.Contains("S12") || wstr.Contains("S02"))
            {
                status = WeightInfo.ScaleStatus.OverCapacity;
            }
            else if (wstr.Contains("S00"))
            {
                status = WeightInfo.ScaleStatus.Stable;
            }
            else if (wstr.Contains("S20"))
            {
                status = WeightInfo.ScaleStatus.Zeroed;
            }


            // The scale writes '.' as its decimal point, whatever this machine's culture.
            if (double.TryParse(numeric, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dweight))
            {
                wi = new WeightInfo(dweight, unit, status, dec);
            }
            else
            {
                wi = new WeightInfo(0, unit, status, dec);
            }
            return wi;
        }
        #endregion

        #region WeightChanged

        protected virtual void OnWeightChanged(WeightChangedArgs e)
        {
            if (WeightChanged != null)
            {
                WeightChanged(this, e);
            }
        }

        #endregion

        #region COM Close
        /// <summary>
        /// Closes only a port that opened; unlike Dispose it does not dispose the port object.
        /// </summary>
        public void Close()
        {
            if (this._serialReady)
                this.sport.Close();

        }

        #endregion

        #region Query Weight Scale

        /// <summary>
        /// Virtual so a derived scale can send its own request. Write errors, such as the 5 ms
        /// write timeout, go to the console and are not thrown.
        /// </summary>
        public virtual void QueryWeightScale()
        {
            if (this._serialReady)
            {
                try
                {
                    this.sport.Write("W\r");
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("QueryWeightScale Error:    " + ex.Message);
                }
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Makes repeat Dispose calls do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Closes and disposes the port whether or not it ever opened.
        /// </summary>
        public void Dispose()
        {
            if (!this._disposed)
            {
                if (this.sport != null)
                {
                    this.sport.Close();
                    this.sport.Dispose();
                }
                this._disposed = true;
            }
        }

        #endregion
    }
}

/*
 * Reads weights from a serial scale that sends lines of text, some of them marked with "SUI". The
 * constructors open the port at once through initSerialport, except when an unknown port name
 * leaves it unset. Each DataReceived waits the bump-bar delay, reads all waiting text, and
 * parseWeightInfo takes the last "SUI" line, with the unit read from the letters in that line, not
 * from ScaleUnit. The result goes through CurrentWeightInfo, which raises WeightChanged only on a
 * change, and ResponseReceived follows with the raw text. QueryWeightScale sends nothing, so
 * readings come only from data the scale sends itself.
 */
using System;
using System.Linq;
using System.IO.Ports;

namespace PrintXP.WeightScale
{
    public class RadWagWeightScale : IWeightScale, IDisposable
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
        /// Set true only once Open succeeds; the handler and Close check it.
        /// </summary>
        protected bool _serialReady;

        #endregion

        #region Protected Fields
        protected string _portName;

        protected WeightInfo.WeightUnit _scaleunit;
        protected SerialPort sport;
        /// <summary>
        /// Milliseconds slept before each read so more of a reply can arrive; zero or less skips
        /// the wait.
        /// </summary>
        protected int _bumbBarDelay = 50;

        protected WeightInfo _currentWeightInfo;

        protected string _receivedData;

        #endregion

        #region Events
        /// <summary>
        /// Raised on the port's event thread, as is ResponseReceived.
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
            // Null is ignored. The first reading always raises WeightChanged; later ones only when
            // CompareTo finds a difference.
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
        /// A new SerialPort with its default settings, grams and a 50 ms delay, opened at once, so
        /// a port that cannot open throws here.
        /// </summary>
        public RadWagWeightScale()
            : this(new SerialPort(), WeightInfo.WeightUnit.g, 50)
        {

        }

        /// <summary>
        /// An unknown port name leaves sport null and _serialReady false, and nothing is ever read.
        /// Timeouts are 5 ms.
        /// </summary>
        public RadWagWeightScale(string portName, BaudRate bRate, Parity parity, DataBits dataBits, StopBits stopBits, WeightInfo.WeightUnit weightunit, int bumpDelay)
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
        /// Exact, case-sensitive match against the system's port names.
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
        /// The caller's port is used with its own settings and opened here.
        /// </summary>
        public RadWagWeightScale(SerialPort port, WeightInfo.WeightUnit weightunit, int bumpDelay)
        {
            this.sport = port;
            this._bumbBarDelay = bumpDelay;
            this._scaleunit = weightunit;
            initSerialport();
        }

        /// <summary>
        /// The handler is attached before Open, and ReadExisting then drops anything already
        /// buffered. A failed Open leaves _serialReady false and rethrows to the constructor's
        /// caller.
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
        public RadWagWeightScale(string portName, int bumpDelay)
            : this(portName, BaudRate.Br9600, Parity.None, DataBits.Eight, StopBits.One, WeightInfo.WeightUnit.lb, bumpDelay)
        {
        }
        #endregion

        #region RadWag Weight SerialPort Data Received
        /// <summary>
        /// Each call parses only the text read in that call, so a line split across two calls is
        /// seen in two pieces.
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
        /// Example: "SUI 12.345 g" plus CRLF gives the line "SUI 12.345 G"; with SUI removed,
        /// Numeric is "12.345" and the letters are "G", parsed without regard to case, and the
        /// number goes through clsUtil.str2float. The status is Stable and the decimal count 0
        /// whenever this path is reached.
        /// </summary>
        protected virtual WeightInfo parseWeightInfo(string wstring, WeightInfo.WeightUnit unit)
        {
            string wstr = wstring.ToUpper();
            WeightInfo.WeightUnit parsedUnit = WeightInfo.WeightUnit.Unknown;
            double dweight = 0;

            if(wstr.Length > 0)
            {
                // Splits on CR and LF separately, so CRLF leaves empty entries; only lines holding
                // "sui" in any case are kept, and the last wins when one read brings several
                // readings.
                string sw = wstr.Split(Environment.NewLine.ToCharArray()).Where(m => m.ToLower().Contains("sui")).LastOrDefault();
                if(!string.IsNullOrEmpty(sw))
                {
                    // Numeric takes everything from the start of the trimmed text up to its last
                    // digit, so letters before the number stay in it.
                    System.Text.RegularExpressions.Regex numeric_regex = new System.Text.RegularExpressions.Regex(@"(?<Numeric>[0-9]*.*[0-9])(?<Alpha>[a-z]*)");
                    var numeric_match = numeric_regex.Match(sw.Replace("SUI", "").Trim().ToLower());

                    // Every letter left after SUI is removed counts toward the unit text, not only
                    // a trailing unit.
                    string alphastring = new string(sw.Replace("SUI", "").Where(char.IsLetter).ToArray());
                    // No letters or no digits returns weight 0 with unit and status Unknown; a
                    // reply with no SUI line instead falls through to weight 0, unit Unknown and
                    // status Stable.
                    if(string.IsNullOrEmpty(alphastring) || string.IsNullOrEmpty(numeric_match.Groups["Numeric"].Value))
                    {
                        return new WeightInfo(0, WeightInfo.WeightUnit.Unknown, WeightInfo.ScaleStatus.Unknown, 0);
                    }
                    // If the letters are not a WeightUnit name, parsedUnit becomes the default
                    // value of the enum.
                    Enum.TryParse<WeightInfo.WeightUnit>(alphastring, true, out parsedUnit);
                    dweight = ZENMETOR.Util.clsUtil.str2float(numeric_match.Groups["Numeric"].Value, false);

                }
            }


            return new WeightInfo(dweight, parsedUnit, WeightInfo.ScaleStatus.Stable, 0);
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
        public void Close()
        {
            if (this._serialReady)
                this.sport.Close();

        }

        #endregion

        #region Query Weight Scale

        /// <summary>
        /// Empty: asking for a reading sends nothing.
        /// </summary>
        public virtual void QueryWeightScale()
        {
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Makes repeat Dispose calls do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Closes and disposes the port whether or not it opened.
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

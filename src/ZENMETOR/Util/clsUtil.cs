using System;
using System.Globalization;
using System.IO;

namespace ZENMETOR.Util
{
    public static class clsUtil
    {
        public static void writeinfolog(string message)
        {
            writelog("info", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message);
        }

        /// <summary>
        /// withTime puts the time before the message.
        /// </summary>
        public static void writeerrlog(string message, bool withTime)
        {
            writelog("err", (withTime ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") : "") + message);
        }

        /// <summary>
        /// Appends a line to the day's log of that kind in the logdir folder. A log that cannot
        /// be written never stops the caller.
        /// </summary>
        private static void writelog(string kind, string line)
        {
            try
            {
                string folder = Path.Combine(clsConfig.SettingsFolder, clsConfig.setting("logdir") ?? "log");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, kind + DateTime.Now.ToString("_yyyyMMdd") + ".log"),
                    line + Environment.NewLine);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A number in the current culture, rounded to the nearest whole number; 0 when it does
        /// not parse.
        /// </summary>
        public static int str2int32(string value)
        {
            double number;
            return double.TryParse(value, out number) ? Convert.ToInt32(number) : 0;
        }

        public static int str2int32(float value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// A number with '.' as its decimal point, as devices write it, whatever the culture; 0
        /// when it does not parse, logged when logError is set.
        /// </summary>
        public static double str2float(string value, bool logError)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
                return number;
            if (logError)
                writeerrlog("str2float: not a number: " + value, true);
            return 0;
        }

        /// <summary>
        /// This station's POS id, from the settings.
        /// </summary>
        public static string getposid()
        {
            return clsConfig.setting("posid") ?? "";
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;

namespace ZENMETOR.Util
{
    /// <summary>
    /// The station settings: PrintXP.ini beside this assembly, one "key=value" a line, lines
    /// starting with ';' left out. Read once, on first use.
    /// </summary>
    public static class clsConfig
    {
        public enum ThreeLetterISORegionName
        {
            KOR,
            USA,
            JPN,
            CHN,
            TWN,
            FJI
        }

        private static Dictionary<string, string> settings;

        internal static string SettingsFolder
        {
            get { return Path.GetDirectoryName(new Uri(typeof(clsConfig).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>
        /// The value of a key, or null when the file does not set it.
        /// </summary>
        internal static string setting(string key)
        {
            if (settings == null)
            {
                var read = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(Path.Combine(SettingsFolder, "PrintXP.ini")))
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith(";") || eq < 0)
                        continue;
                    read[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
                settings = read;
            }
            string value;
            return settings.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Item index (from 0) of a code's comma-separated values: null when the code is not set,
        /// "" when it has no item at that index.
        /// </summary>
        public static string codevals(string code, int index)
        {
            string values = setting("code." + code);
            if (values == null)
                return null;
            string[] items = values.Split(',');
            return index < items.Length ? items[index].Trim() : "";
        }

        /// <summary>
        /// The text of a message number; the number itself when no text is set.
        /// </summary>
        public static string getmsg(string number)
        {
            return setting("msg." + number) ?? number;
        }
    }
}

/*
 * Turns one text reading from the scale into a WeightInfo by overriding the base class's parse
 * step; the constructor only hands the port, unit and delay to the base. The number is the text
 * before the requested unit's letters, its digits after '.' set the decimal places, and marker
 * substrings anywhere in the reading set the status.
 */
namespace PrintXP.WeightScale
{
    public class AveryWeightScale_6712 : AveryWeightScale
    {
        public AveryWeightScale_6712(System.IO.Ports.SerialPort port, WeightInfo.WeightUnit weightunit, int bumpDelay) : base(port, weightunit, bumpDelay)
        {
        }

        protected override WeightInfo parseWeightInfo(string wstring, WeightInfo.WeightUnit unit)
        {
            string cs_unit = unit.ToString().ToUpper();
            wstring = wstring.ToUpper();
            // Both strings are uppercased so the unit matches in any case; for "1.25LB 0P" with lb
            // the index is 4, giving "1.25". A reading without the unit leaves wstr empty, so the
            // weight becomes 0.
            int unit_idx = wstring.Trim().IndexOf(cs_unit);
            string wstr = "";
            if (unit_idx >= 0)
            {
                wstr = wstring.Trim().Substring(0, unit_idx);
            }
            WeightInfo winfo;
            double wvalue = 0;
            WeightInfo.ScaleStatus status = WeightInfo.ScaleStatus.Unknown;
            int dp;
            if (wstr.IndexOf(".")>0)
            {
                // Counts characters after the first '.', so "1.25" gives ".25" and 2; a '.' at
                // index 0 fails the test and gives 0.
                dp = wstr.Substring(wstr.IndexOf(".")).Length - 1;
            }
            else
            {
                dp = 0;
            }
            if (wstring.Contains("1P"))
            {
                status = WeightInfo.ScaleStatus.Unstable;
            }
            if (wstring.Contains("Q"))
            {
                status = WeightInfo.ScaleStatus.UnderCapacity;
            }
            // Later checks override earlier ones: R beats everything, and 0P or 2P, tested only
            // when there is no R, replace an earlier Unstable or UnderCapacity.
            if (wstring.Contains("R"))
            {
                status = WeightInfo.ScaleStatus.OverCapacity;
            }
            else if (wstring.Contains("0P"))
            {
                status = WeightInfo.ScaleStatus.Stable;
            }
            else if (wstring.Contains("2P"))
            {
                status = WeightInfo.ScaleStatus.Zeroed;
            }
            // Unparseable text still returns a reading with weight 0, keeping the derived status
            // and decimal places. The '.' is the decimal point, whatever the culture.
            if (double.TryParse(wstr, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands,
                System.Globalization.CultureInfo.InvariantCulture, out wvalue))
            {
                winfo = new WeightInfo(wvalue, unit, status, dp);
            }
            else
            {
                winfo = new WeightInfo(0, unit, status, dp);
            }
            return winfo;
        }
    }
}

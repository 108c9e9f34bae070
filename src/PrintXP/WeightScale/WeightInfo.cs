/*
 * Holds one scale reading (weight, unit, status and decimal places), set only through the
 * constructor and read through getters, plus a comparison that orders readings by weight only when
 * their unit and status match.
 */
using System;

namespace PrintXP.WeightScale
{
    public class WeightInfo: IComparable
    {
        public enum ScaleStatus { 
            Stable,
            Unstable, 
            UnderCapacity, 
            OverCapacity, 
            Zeroed, 
            Unknown
        }

        public enum WeightUnit {
            oz,
            lb,
            kg,
            g,
            Ea, // Each (counters)
            gal,
            L,
            Unknown
        }

        WeightUnit _unit;
        double _weight;
        WeightInfo.ScaleStatus _status;
        int _decimalPlace;

        public WeightUnit Unit { get { return _unit; } }
        public double Weight { get { return _weight; } }
        public WeightInfo.ScaleStatus Status { get { return _status; } }
        public int decimalPlace { get { return _decimalPlace; } }

        public WeightInfo(double weight, WeightInfo.WeightUnit unit, WeightInfo.ScaleStatus status, int decimalPlace)
        {
            _weight = weight;
            _unit = unit;
            _status = status;
            _decimalPlace = decimalPlace;
        }

        /// <summary>
        /// A null or non-WeightInfo argument gives -1. A different unit or status gives 1 whichever
        /// reading is the caller, so such readings never compare equal. Only with matching unit and
        /// status does weight decide, for example 1.2 against 1.5 gives -1 and equal weights give
        /// 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            WeightInfo winfo = obj as WeightInfo;
            if (winfo == null)
                return -1;
            if (this.Unit != winfo.Unit)
                return 1;
            if (this.Status != winfo.Status)
                return 1;
            else if (this.Weight > winfo.Weight)
                return 1;
            else if (this.Weight < winfo.Weight)
                return -1;
            else
                return 0;
        }
    }
}

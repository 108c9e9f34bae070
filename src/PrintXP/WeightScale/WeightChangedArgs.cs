/*
 * Event arguments carrying one WeightInfo, which is set at construction and exposed read-only.
 */
using System;
namespace PrintXP.WeightScale
{
    public class WeightChangedArgs : EventArgs
    {
        WeightInfo _weightinfo;

        public WeightInfo WeightInfo { get { return _weightinfo; } }

        public WeightChangedArgs(WeightInfo weightinfo)
        {
            _weightinfo = weightinfo;
        }
    }
}

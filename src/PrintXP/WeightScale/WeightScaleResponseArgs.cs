/*
 * Event arguments pairing a parsed WeightInfo with the raw received text; both stay null until set
 * through their public setters.
 */
using System;

namespace PrintXP.WeightScale
{
    public class WeightScaleResponseArgs : EventArgs
    {
        WeightInfo _weightinfo;
        string _receivedData;

        public WeightInfo WeightInfo { set { _weightinfo = value; } get { return _weightinfo; } }
        public string ReceivedData { set { _receivedData = value; } get { return _receivedData; } }
    }
}

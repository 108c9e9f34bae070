using System;

namespace PrintXP.WeightScale
{
    public delegate void WeightChangedEventHandler(object sender, WeightChangedArgs e);

    public delegate void WeightScaleReponseReceivedEventHandler(object sender, WeightScaleResponseArgs e);

    /// <summary>
    /// A scale on a serial port that reports its readings as events.
    /// </summary>
    public interface IWeightScale
    {
        event WeightChangedEventHandler WeightChanged;
        event WeightScaleReponseReceivedEventHandler ResponseReceived;

        WeightInfo CurrentWeightInfo { get; }
        string ReceivedData { get; }

        void QueryWeightScale();
        void Close();
    }
}

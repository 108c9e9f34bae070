/*
 * Scale type that takes all of its behavior, including parsing, from AveryWeightScale.
 */
namespace PrintXP.WeightScale
{
    public class CASWeightScale : AveryWeightScale
    {
        public CASWeightScale(System.IO.Ports.SerialPort port, WeightInfo.WeightUnit weightunit, int bumpDelay) : base(port, weightunit, bumpDelay)
        {
        }
    }
}

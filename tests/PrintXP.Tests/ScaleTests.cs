/*
 * Tests the weight scale drivers over socat pseudo-terminals. clsPOSScale picks port settings by
 * model name, sends a request and parses the reply into a weight, returning a negative code for an
 * unknown model or a reading it cannot parse. The IWeightScale classes query a port they are given
 * and raise WeightChanged only when the reading changes, while ResponseReceived carries the raw
 * reply and its parsed WeightInfo. Their private parsers are also called directly on instances
 * built without a constructor. Several tests run under a comma-decimal culture to show that dotted
 * readings still parse the same way.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CALDEFEN;
using PrintXP.WeightScale;
using Xunit;

namespace PrintXP.Tests
{
    public class ScaleTests
    {
        [Fact]
        public void PortSettingsAreKnownPerModel()
        {
            // The first argument is only a port name here; /dev/null is never opened by
            // GetSerialPortSetting.
            SerialPort ab6702 = clsPOSScale.GetSerialPortSetting("/dev/null", "AB6702");
            Assert.Equal(new object[] { 9600, Parity.Even, 7, 5000 },
                new object[] { ab6702.BaudRate, ab6702.Parity, ab6702.DataBits, ab6702.ReadTimeout });
            SerialPort casI = clsPOSScale.GetSerialPortSetting("/dev/null", "CAS-SW-I");
            Assert.Equal(new object[] { Parity.None, 8, 1000 }, new object[] { casI.Parity, casI.DataBits, casI.ReadTimeout });
            Assert.Null(clsPOSScale.GetSerialPortSetting("/dev/null", "UNKNOWN"));

            double weight = 0;
            // An unknown model has no port setting, so both OpenWeight and ReadWeight stop with -3
            // before touching a port.
            Assert.Equal(-3, new clsPOSScale("/dev/null", "UNKNOWN").OpenWeight());
            Assert.Equal(-3, new clsPOSScale("/dev/null", "UNKNOWN").ReadWeight(ref weight));
        }

        private static int ReadWeight(string model, string reply, out string request, out double weight)
        {
            using (var pty = new PtyPair())
            {
                var scale = new clsPOSScale(pty.Port, model);
                Assert.Equal(0, scale.OpenWeight());
                // ReadWeight blocks while it waits for the reply, so the device side has to run on
                // another task. It reads the 2-char request and only then answers, which keeps
                // request and reply in order.
                Task<string> device = Task.Run(() =>
                {
                    string asked = pty.Read(2);
                    pty.Send(reply);
                    return asked;
                });
                weight = 0;
                int code = scale.ReadWeight(ref weight);
                // Reading device.Result after ReadWeight has returned makes sure the device task
                // has finished before the port is closed.
                request = device.Result;
                scale.CloseWeight();
                return code;
            }
        }

        [Fact]
        public void AveryModelsAnswerAWeightRequestUpToEtx()
        {
            string request;
            double weight;

            Assert.Equal(0, ReadWeight("AB6702", "  12.34kg\r\x03", out request, out weight));
            Assert.Equal("W\r", request);
            Assert.Equal(12.34, weight);

            // The reply has the same shape as the AB6702 one, but "ab.cd" is not a number, so
            // ReadWeight returns -4. The AB6712 model ends its request with Environment.NewLine
            // where the AB6702 uses "\r".
            Assert.Equal(-4, ReadWeight("AB6712", "  ab.cdkg\r\x03", out request, out weight));
            Assert.Equal("W" + Environment.NewLine, request);
        }

        /// <summary>
        /// Runs test where ',' is the decimal separator and '.' groups thousands.
        /// </summary>
        private static void UnderCommaCulture(Action test)
        {
            CultureInfo previous = CultureInfo.CurrentCulture;
            // Under de-DE, a culture-dependent double.Parse would read "12.34" as 1234 because '.'
            // groups thousands there; the previous culture is put back in finally even if the test
            // throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                test();
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void DottedReadingsReadAlikeUnderACommaCulture()
        {
            UnderCommaCulture(() =>
            {
                string request;
                double weight;
                // The same reply as in the invariant test must give 12.34 here as well, so the
                // reading cannot depend on the thread culture.
                Assert.Equal(0, ReadWeight("AB6702", "  12.34kg\r\x03", out request, out weight));
                Assert.Equal(12.34, weight);
                var lb = WeightInfo.WeightUnit.lb;
                Assert.Equal(1.25, Parse(typeof(AveryWeightScale), "1.25LB S00", lb).Weight);
                Assert.Equal(1.25, Parse(typeof(AveryWeightScale_6712), "1.25LB 0P", lb).Weight);
                Assert.Equal(1.25, Parse(typeof(RadWagWeightScale), "SUI 1.250 lb\r\n", lb).Weight);
            });
        }

        [Fact]
        public void CasScaleAnswersEnquiryWithAFrameThatRaisesNotify()
        {
            UnderCommaCulture(() =>
            {
                using (var pty = new PtyPair())
                {
                    var scale = new clsPOSScale(pty.Port, "CAS-SW-I");
                    double notified = -1, unused = 0;
                    scale.Notify += weight => notified = weight;

                    Assert.Equal(0, scale.OpenWeight());
                    Assert.Equal(0, scale.ReadWeight(ref unused));
                    // The exchange goes in four steps: the class sends 0x05 and the device answers
                    // 0x06, then the class sends 0x11 and the device answers with the weight
                    // frame. Each reply is raised by hand through PtyPair.Reply, and ReadWeight
                    // returns 0 before the weight itself arrives.
                    Assert.Equal("\x05", pty.Read(1));
                    SerialPort port = PtyPair.Field<SerialPort>(scale, "sport");
                    pty.Reply(port, "\x06");
                    Assert.Equal("\x11", pty.Read(1));
                    pty.Reply(port, "\x01ST, 1.250kg\r\n");

                    Assert.Equal(1.25, notified);
                    // After the frame has been handled and Notify raised with 1.25, the class has
                    // closed the port.
                    Assert.False(port.IsOpen);
                }
            });
        }

        private static void Follow(Func<SerialPort, IWeightScale> make, string query, string reply, WeightInfo expected)
        {
            using (var pty = new PtyPair())
            {
                // The scale has sent before the class opens the port: under Mono the constructor's
                // ReadExisting, which discards that, waits until something is there.
                pty.Send("STALE\r");
                // The pause lets "STALE\r" reach the port side before it is opened, so the
                // constructor has data to discard.
                Thread.Sleep(300);
                var port = new SerialPort(pty.Port);
                IWeightScale scale = make(port);
                int changes = 0;
                WeightScaleResponseArgs response = null;
                scale.WeightChanged += (sender, e) => changes++;
                scale.ResponseReceived += (sender, e) => response = e;

                scale.QueryWeightScale();
                Assert.Equal(query, pty.Read(query.Length));
                // The same reply is delivered twice; WeightChanged must fire only for the first,
                // because the second reading equals it, while ResponseReceived still holds the
                // reply.
                pty.Reply(port, reply);
                pty.Reply(port, reply);

                Assert.Equal(1, changes);
                Assert.Equal(reply, response.ReceivedData);
                WeightInfo read = response.WeightInfo;
                // decimalPlace is the count of digits after the point: 1.25 gives 2, 0.500 gives 3
                // and 3.0 gives 1.
                Assert.Equal(new object[] { expected.Weight, expected.Unit, expected.Status, expected.decimalPlace },
                    new object[] { read.Weight, read.Unit, read.Status, read.decimalPlace });
                scale.Close();
            }
        }

        [Fact]
        public void ScalesRaiseTheirReadingOnceUntilItChanges()
        {
            Follow(port => new AveryWeightScale(port, WeightInfo.WeightUnit.lb, 0), "W\r", "  1.25LB S00\r",
                new WeightInfo(1.25, WeightInfo.WeightUnit.lb, WeightInfo.ScaleStatus.Stable, 2));
            Follow(port => new AveryWeightScale_6712(port, WeightInfo.WeightUnit.kg, 0), "W\r", "  0.500KG 2P\r",
                new WeightInfo(0.5, WeightInfo.WeightUnit.kg, WeightInfo.ScaleStatus.Zeroed, 3));
            Follow(port => new CASWeightScale(port, WeightInfo.WeightUnit.lb, 0), "W\r", "  3.0LB S10\r",
                new WeightInfo(3, WeightInfo.WeightUnit.lb, WeightInfo.ScaleStatus.Unstable, 1));
            // An empty query means nothing is read from the device, since Read(0) returns at once.
            // The reply's kg unit wins over the g the scale was built with, and decimalPlace is
            // expected to be 0 even for 1.250.
            Follow(port => new RadWagWeightScale(port, WeightInfo.WeightUnit.g, 0), "", "SUI 1.250 kg\r\n",
                new WeightInfo(1.25, WeightInfo.WeightUnit.kg, WeightInfo.ScaleStatus.Stable, 0));
        }

        private static WeightInfo Parse(Type scale, string reading, WeightInfo.WeightUnit unit)
        {
            // GetUninitializedObject skips the constructor, so no port is opened, and the private
            // parseWeightInfo is called on the bare instance.
            return (WeightInfo)scale.GetMethod("parseWeightInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(FormatterServices.GetUninitializedObject(scale), new object[] { reading, unit });
        }

        [Fact]
        public void EachParserReadsItsStatusCodes()
        {
            var lb = WeightInfo.WeightUnit.lb;
            Assert.Equal(WeightInfo.ScaleStatus.Unstable, Parse(typeof(AveryWeightScale), "1.2LB S10", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.UnderCapacity, Parse(typeof(AveryWeightScale), "1.2LB S01", lb).Status);
            // When a reading carries two codes, the expected status follows the later one: S10 S12
            // gives OverCapacity and S11 S00 gives Stable.
            Assert.Equal(WeightInfo.ScaleStatus.OverCapacity, Parse(typeof(AveryWeightScale), "1.2LB S10 S12", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.Stable, Parse(typeof(AveryWeightScale), "1.2LB S11 S00", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.Zeroed, Parse(typeof(AveryWeightScale), "0.0LB S20", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.Unknown, Parse(typeof(AveryWeightScale), "1.2LB", lb).Status);
            // A reading in KG while lb is expected gives a weight of 0.
            Assert.Equal(0, Parse(typeof(AveryWeightScale), "1.2KG S00", lb).Weight);

            Assert.Equal(WeightInfo.ScaleStatus.Unstable, Parse(typeof(AveryWeightScale_6712), "1.2LB 1P", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.UnderCapacity, Parse(typeof(AveryWeightScale_6712), "1.2LB Q", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.OverCapacity, Parse(typeof(AveryWeightScale_6712), "1.2LB 0P R", lb).Status);
            Assert.Equal(WeightInfo.ScaleStatus.Stable, Parse(typeof(AveryWeightScale_6712), "1.2LB 1P 0P", lb).Status);

            // A reply with no weight gives 0 with the Unknown unit, yet its status is Stable.
            WeightInfo noReading = Parse(typeof(RadWagWeightScale), "ERR\r\n", lb);
            Assert.Equal(new object[] { 0.0, WeightInfo.WeightUnit.Unknown, WeightInfo.ScaleStatus.Stable },
                new object[] { noReading.Weight, noReading.Unit, noReading.Status });
            // A reading with no unit gives the Unknown status.
            Assert.Equal(WeightInfo.ScaleStatus.Unknown, Parse(typeof(RadWagWeightScale), "SUI 1.250\r\n", lb).Status);
        }
    }
}

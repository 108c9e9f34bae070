/*
 * Checks that a pager driver sends its call frame over a pseudo-terminal, opens the port with the
 * settings parsed from its settings string, and raises PagerEvent with the number from the
 * device's reply.
 */
using System.IO.Ports;
using Xunit;

namespace PrintXP.Tests
{
    public class PagerTests
    {
        [Fact]
        public void SendPagerCallsThePagerAndItsReplyRaisesPagerEvent()
        {
            using (var pty = new PtyPair())
            {
                var pager = new clsPOSPager(pty.Port, "19200,Even,7,Two,None");
                string answered = null;
                pager.PagerEvent += number => answered = number;

                pager.SendPager("12");

                // Read(20) takes exactly the 7 chars of "ECHO0\r\n" plus the 13 of
                // "CPG,12,03,1\r\n", so the call frame for number 12 must follow the echo frame
                // with nothing between.
                Assert.Equal("ECHO0\r\nCPG,12,03,1\r\n", pty.Read(20));
                SerialPort port = PtyPair.Field<SerialPort>(pager, "p_serial");
                Assert.Equal(new object[] { 19200, Parity.Even, 7, StopBits.Two },
                    new object[] { port.BaudRate, port.Parity, port.DataBits, port.StopBits });
                pty.Reply(port, "SCPG,12\r\n");
                Assert.Equal("12", answered);
                port.Close();
            }
        }
    }
}

/*
 * Checks the serial printer's byte rule for Arabic text: runs of Arabic letters are encoded with
 * code page 1256 and written in reverse byte order, while the Latin text and the space around them
 * keep their order.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using PrintXP.POSPrinter;
using Xunit;

namespace PrintXP.Tests
{
    public class SerialPrinterTests
    {
        [Fact]
        public void ArabicRunsAreReversedBetweenTheOtherBytes()
        {
            // No COM port can be opened here, so the byte rule is called on a bare instance.
            object printer = FormatterServices.GetUninitializedObject(typeof(SerialPOSPrinter));
            MethodInfo getContentByte = typeof(SerialPOSPrinter).GetMethod("GetContentByte", BindingFlags.NonPublic | BindingFlags.Instance);
            Encoding arabic = Encoding.GetEncoding(1256);

            var bytes = (byte[])getContentByte.Invoke(printer, new object[] { "ab\u0633\u0644\u0627\u0645 c\u0646\u0639\u0645", "ARA" });

            // For "ab" + four Arabic letters + " c" + three Arabic letters, the expected output is
            // the two ASCII bytes, the first run reversed, " c", then the second run reversed;
            // each run is reversed on its own, not the whole line.
            byte[] expected = Encoding.ASCII.GetBytes("ab")
                .Concat(arabic.GetBytes("\u0633\u0644\u0627\u0645").Reverse())
                .Concat(Encoding.ASCII.GetBytes(" c"))
                .Concat(arabic.GetBytes("\u0646\u0639\u0645").Reverse()).ToArray();
            Assert.Equal(expected, bytes);
        }
    }
}

/*
 * Tests the parallel-port paths of clsPOSPrint and LPTPOSPrinter by letting each write to a port
 * name that becomes a plain file in a fresh temporary working directory. The bytes found in that
 * file are then compared with the ESC/POS conversion of three script lines. An INPOUT32_STATUS
 * value and a port name outside the ready ports both make PrintData return -2 with no file
 * written.
 */
using System;
using System.Collections;
using System.IO;
using CALDEFEN;
using PrintXP.POSPrinter;
using Xunit;

namespace PrintXP.Tests
{
    /// <summary>
    /// The copy onto a port name lands in a file of that name in the working directory.
    /// </summary>
    public class ParallelPortTests : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        private readonly ArrayList lines = new ArrayList { "PRTF(@)", "PRTF(FONT,1)", "LPT LINE" };
        private const string Bytes = "\x1B@\x1B!\x10LPT LINE\r\n";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty directory
        /// and no earlier LPT1 or LPT2 file is left to match.
        /// </summary>
        public ParallelPortTests()
        {
            Directory.SetCurrentDirectory(Directory.CreateDirectory(
                Path.Combine(Path.GetTempPath(), "lpt-" + Guid.NewGuid().ToString("N"))).FullName);
        }

        /// <summary>
        /// The working directory and INPOUT32_STATUS belong to the whole process, so both are put
        /// back even when a test fails before resetting them.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("INPOUT32_STATUS", null);
            Directory.SetCurrentDirectory(previous);
        }

        [Fact]
        public void ClsPosPrintLeavesTheConvertedBytesOnTheReadyPort()
        {
            Assert.Equal(0, new clsPOSPrint("LPT1", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));
            Assert.Equal(Bytes, File.ReadAllText("LPT1"));
        }

        [Fact]
        public void LptPosPrinterLeavesTheConvertedBytesOnTheReadyPort()
        {
            Assert.Equal(0, new LPTPOSPrinter("LPT2", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));
            Assert.Equal(Bytes, File.ReadAllText("LPT2"));
        }

        [Fact]
        public void ABusyPortOrAnUnknownPortIsNeverWrittenAndFails()
        {
            // The status is cleared again straight after the LPT1 call, so the LPT3 case can only
            // fail because of its port name.
            Environment.SetEnvironmentVariable("INPOUT32_STATUS", "127");
            Assert.Equal(-2, new LPTPOSPrinter("LPT1", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));
            Environment.SetEnvironmentVariable("INPOUT32_STATUS", null);
            Assert.Equal(-2, new clsPOSPrint("LPT3", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));

            // Neither failed call may leave a file behind.
            Assert.False(File.Exists("LPT1"));
            Assert.False(File.Exists("LPT3"));
        }

        [Fact]
        public void LptPosPrinterRefusesANameThatIsNotAParallelPort()
        {
            // A serial port name is refused in the constructor, before any printing starts.
            Assert.Throws<Exception>(() => new LPTPOSPrinter("COM1", clsPOSPrint.PRINTTYPE.EP500, ""));
        }
    }
}

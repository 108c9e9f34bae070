/*
 * Runs the printer classes against the SpoolQueue folder, which stands in for a Windows spooler
 * queue, and compares the bytes of each spooled job. It covers ESC/POS receipts, ZPL labels, a
 * customer display, a bitmap printed as a raster image, a queue that does not exist, a bad command
 * argument and the direct file and string helpers. It also calls the EpsonESCCommand builders on
 * their own. Jobs come back in the order they were spooled, so a test can index them.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using CALDEFEN;
using PrintXP.POSPrinter;
using Xunit;

namespace PrintXP.Tests
{
    public class RawPrinterTests
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private static string Text(byte[] bytes)
        {
            return Latin1.GetString(bytes);
        }

        [Fact]
        public void Ep500ReceiptReachesTheQueueAsEscPosBytesOncePerCopy()
        {
            var queue = new SpoolQueue();
            var printer = new WinRawPrinter(queue.Name, clsPOSPrint.PRINTTYPE.EP500, "");
            var lines = new ArrayList { "PRTF(@)", "PRTF(ALIGN,C)", "PRTF(FONT,1)", "SHOP", "PRTF(FONT,6)",
                "TOTAL 10.00", "PRTF(CASH)", "PRTF(CUT,F)" };

            // A copy count of 2 spools the same receipt twice as two separate jobs, not one job
            // holding both copies.
            Assert.Equal(0, printer.PrintData(lines, 2));

            // Each script line maps to one command in order; text lines get "\r\n" added, and PRTF
            // lines add nothing but their command bytes.
            string expected = "\x1B@" + "\u001Ba\x01" + "\x1B!\x10" + "SHOP\r\n" + "\x1B!\x30" + "TOTAL 10.00\r\n" + "\x1Bp\x00\x19\x78" + "\x1DV\x00";
            Assert.Equal(new[] { expected, expected }, queue.Jobs().Select(Text));
        }

        [Fact]
        public void LabelAndDisplayLinesBecomeZplAndTheDisplayReset()
        {
            var queue = new SpoolQueue();
            var label = new clsPOSPrint(queue.Name, clsPOSPrint.PRINTTYPE.LP2844, "");
            Assert.Equal(0, label.PrintData(new ArrayList { "PRTF(@)", "PRTF(LC,50,100)", "PRTF(FONT,0,N,30,30)",
                "PRTF(STR,ITEM 1)", "PRTF(B128,N,100,Y,N)", "PRTF(END)" }, 1));
            var display = new WinRawPrinter(queue.Name, clsPOSPrint.PRINTTYPE.WD202, "");
            Assert.Equal(0, display.PrintData(new ArrayList { "PRTF(@)", "HELLO" }, 1));

            byte[][] jobs = queue.Jobs();
            Assert.Equal("^XA\r\n^FO 50,100\r\n^A0,N,30,30\r\n^FDITEM 1^FS\r\n^BC N,100,Y,N\r\n^XZ\r\n", Text(jobs[0]));
            // The display job starts with "\v" and 40 spaces before the text, and it gets no
            // "\r\n" after HELLO.
            Assert.Equal("\v" + new string(' ', 40) + "HELLO", Text(jobs[1]));
        }

        [Fact]
        public void SignPrintsTheBitmapAsARasterImageThatKeepsItsBytes()
        {
            // A 32 x 2 1-bit BMP, bottom row first in the file, 1 = white.
            byte[] bottom = { 0x00, 0x0F, 0xF0, 0x7F }, top = { 0xFF, 0x80, 0x55, 0x01 };
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
            using (var bmp = new BinaryWriter(File.Create(path)))
            {
                // The BMP is built by hand: a 14-byte file header and a 40-byte info header plus
                // two 4-byte palette entries give the pixel offset 62, and 8 bytes of pixels bring
                // the total to 70. The width is 32, the height is 2 and the depth is 1 bit, so
                // each row is exactly 4 bytes with no padding.
                bmp.Write(Encoding.ASCII.GetBytes("BM")); bmp.Write(70); bmp.Write(0); bmp.Write(62);
                bmp.Write(40); bmp.Write(32); bmp.Write(2); bmp.Write((short)1); bmp.Write((short)1);
                bmp.Write(0); bmp.Write(8); bmp.Write(2835); bmp.Write(2835); bmp.Write(2); bmp.Write(0);
                bmp.Write(0x00000000); bmp.Write(0x00FFFFFF);
                bmp.Write(bottom); bmp.Write(top);
            }
            var queue = new SpoolQueue();

            // With 1 meaning white, every bit is flipped and the rows are put top first. The top
            // row FF 80 55 01 becomes 00 7F AA FE, and the bottom row 00 0F F0 7F becomes FF F0 0F
            // 80.
            Assert.Equal(0, new WinRawPrinter(queue.Name, clsPOSPrint.PRINTTYPE.EP500, "")
                .PrintData(new ArrayList { "PRTF(SIGN," + path + ")" }, 1));

            // GS v 0, mode 0, 4 bytes wide, 2 rows high, then the rows top first with the dots set.
            byte[] raster = { 0x1D, 0x76, 0x30, 0, 4, 0, 2, 0, 0x00, 0x7F, 0xAA, 0xFE, 0xFF, 0xF0, 0x0F, 0x80 };
            // The spooler route converts the command string to the ANSI code page (UTF-8 under Mono).
            Assert.Equal(Text(raster), Encoding.Default.GetString(queue.Jobs().Single()));
        }

        [Fact]
        public void AQueueThatDoesNotExistGivesMinusTwo()
        {
            // The SpoolQueue is created only so that WINSPOOL_DIR points at a fresh folder that
            // holds just the Receipt queue, which means NoSuchQueue cannot be found there.
            new SpoolQueue();
            var lines = new ArrayList { "PRTF(@)", "TEXT" };

            Assert.Equal(-2, new WinRawPrinter("NoSuchQueue", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));
            Assert.Equal(-2, new clsPOSPrint("NoSuchQueue", clsPOSPrint.PRINTTYPE.EP500, "").PrintData(lines, 1));
            Assert.False(RawPrinterHelper.SendStringToPrinter("NoSuchQueue", "TEXT", "doc"));
        }

        [Fact]
        public void ANonNumericBoldArgumentEscapesAsFormatException()
        {
            var queue = new SpoolQueue();
            var printer = new WinRawPrinter(queue.Name, clsPOSPrint.PRINTTYPE.EP500, "");

            // The bad argument throws before anything is spooled, so the queue stays empty and no
            // part of a job is left in it.
            Assert.Throws<FormatException>(() => printer.PrintData(new ArrayList { "PRTF(BOLD1,X)" }, 1));
            Assert.Empty(queue.Jobs());
        }

        [Fact]
        public void SendFileToPrinterPassesTheFileBytesUnchanged()
        {
            var queue = new SpoolQueue();
            string path = Path.GetTempFileName();
            byte[] bytes = { 0x1B, 0x40, 0x80, 0xFF, 0x00, 0x41 };
            File.WriteAllBytes(path, bytes);

            Assert.True(RawPrinterHelper.SendFileToPrinter(queue.Name, path, "file"));
            // Bytes such as 0x80, 0xFF and 0x00 reach the queue as they are, with no text encoding
            // applied to the file.
            Assert.Equal(bytes, queue.Jobs().Single());
            // The file is closed again: it opens for writing with no sharing.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void EscPosBuildersWriteTheirParameterBytes()
        {
            Assert.Equal("\x1Bp\x01\x19\xFA",
                EpsonESCCommand.OpenDrawer(EpsonESCCommand.DrawerKickMode.DrawerKickOut2, 25, 250));
            // The Code128 length byte counts the code-set prefix.
            Assert.Equal("\x1Dk\x49\x07{B12345",
                EpsonESCCommand.PrintBarcodeCode128(EpsonESCCommand.Code128.CodeB, "12345", true));
            // With false, only the "{C" code-set prefix and the data are returned, with no GS k
            // header or length byte; with true, the header counts 2 + 5 = 7 bytes for "{B12345".
            Assert.Equal("{C1234", EpsonESCCommand.PrintBarcodeCode128(EpsonESCCommand.Code128.CodeC, "1234", false));
            Assert.Equal("\x1B!\x21", EpsonESCCommand.SetPrintMode(true, false, false, true, false));
            Assert.Equal("\x1B!\xB9", EpsonESCCommand.SetPrintMode(true, true, true, true, true));
            Assert.Equal("\x1BG\x01", EpsonESCCommand.SetDoubleStrikeMode());
            Assert.Equal("\x1Bt\x10", EpsonESCCommand.SetCharCodeTable(EpsonESCCommand.CharCode.WPC1252));
            Assert.Equal("\u001Bc3\x0C", EpsonESCCommand.SetPaperSensors(false, false, true, true));
        }
    }
}

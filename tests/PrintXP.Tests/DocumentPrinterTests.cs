/*
 * Tests DocumentPrinter in two ways: against the PrintXP-PDF CUPS queue, reading each printed job
 * back as text through CupsPdf, and against GetBitmap, for layouts checked by decoding the image.
 * Each test builds its rows with GetContent, mostly through Receipt, then prints or renders them
 * and checks text, page counts, sizes or decoded barcodes. Several tests render a bitmap before
 * and after printing to show that a job leaves the printer's state where it began. Tests run one
 * at a time because they share the queue's output folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CALDEFEN;
using Models.SDC.Fiji;
using PrintXP.POSPrinter;
using Xunit;
using ZXing;

namespace PrintXP.Tests
{
    public class DocumentPrinterTests
    {
        /// <summary>
        /// An EP500 printer with no language code, on the CUPS queue unless another name is given.
        /// </summary>
        private static DocumentPrinter Printer(string name = CupsPdf.Queue, string language = "")
        {
            return new DocumentPrinter(name, clsPOSPrint.PRINTTYPE.EP500, language);
        }

        /// <summary>
        /// Every receipt starts with FONT2 and CENTER, so its text rows come after these two
        /// setting rows.
        /// </summary>
        private static List<object[]> Receipt(params string[] lines)
        {
            var rows = new List<object[]> { DocumentPrinter.GetContent("FONT", "FONT2"), DocumentPrinter.GetContent("FORMAT", "CENTER") };
            foreach (string line in lines)
                rows.Add(DocumentPrinter.GetContent("STR", "", line));
            return rows;
        }

        /// <summary>
        /// Null when no barcode of that format is found, which the EmailSend check relies on.
        /// </summary>
        private static string Decode(Bitmap image, BarcodeFormat format)
        {
            var reader = new BarcodeReader { Options = { PossibleFormats = new[] { format }, TryHarder = true } };
            return reader.Decode(image)?.Text;
        }

        [Fact]
        public void GetBitmapDrawsTheReceiptWithItsBarcodeAndInvoiceQrCode()
        {
            var invoice = new FiscalInvoice { Journal = "INVOICE 7\r\nTOTAL 10.00\r\nEND OF INVOICE", VerificationUrl = "https://verify.example/inv/7" };
            List<object[]> rows = Receipt("MY SHOP", "ITEM 1    5.00");
            rows.Add(DocumentPrinter.GetContent("BARCODE", "CODE39", "**A12345"));
            rows.Add(DocumentPrinter.GetContentSeriallized("FIJI_INVOICE", invoice));
            rows.Add(DocumentPrinter.GetContent("STR", "", "THANK YOU"));
            // Not installed: the bitmap needs no print document.
            var printer = Printer("NoSuchPrinter");

            Bitmap image = printer.GetBitmap(rows);

            // The bitmap is 576 pixels wide for EP500, and its height grows with the rows drawn.
            Assert.Equal(576, image.Width);
            Assert.InRange(image.Height, 200, 1000);
            // The row's data is **A12345, yet only A12345 must be read back from the bars.
            Assert.Equal("A12345", Decode(image, BarcodeFormat.CODE_39));
            Assert.Equal(invoice.VerificationUrl, Decode(image, BarcodeFormat.QR_CODE));

            printer.EmailSend = true;
            // With EmailSend set, the same rows render without the invoice's QR code.
            Assert.Null(Decode(printer.GetBitmap(rows), BarcodeFormat.QR_CODE));
        }

        [Fact]
        public void PrintDataPrintsTheReceiptThroughCups()
        {
            var cups = new CupsPdf();
            var printer = Printer();
            int succeeded = 0;
            printer.PrintingSuccess += () => succeeded++;
            // Height of a one-line receipt before any print, compared again after both jobs.
            int height = printer.GetBitmap(Receipt("SHORT")).Height;

            Assert.Equal(0, printer.PrintData(Receipt("FIRST RECEIPT", "COFFEE 3.50"), 1));
            string first = string.Join("\n", cups.NextPages());
            Assert.Contains("FIRST RECEIPT", first);
            Assert.Contains("COFFEE 3.50", first);

            Assert.Equal(0, printer.PrintData(Receipt("SECOND RECEIPT"), 1));
            string second = string.Join("\n", cups.NextPages());
            Assert.Contains("SECOND RECEIPT", second);
            Assert.DoesNotContain("FIRST RECEIPT", second);
            Assert.Equal(2, succeeded);
            // Each job starts at the top of the paper, where the first began.
            Assert.Equal(height, printer.GetBitmap(Receipt("SHORT")).Height);
        }
        [Fact]
        public void PagedReceiptRepeatsItsHeaderOnTheNextPage()
        {
            var cups = new CupsPdf();
            var printer = Printer();
            // Pages of 300 units, so twenty lines under a header do not fit on one page.
            printer.SetPageBreaker(300);
            // A BEGIN_HEADER row carries a function from page number to header rows, called for
            // each page.
            var rows = new List<object[]> { new object[] { "BEGIN_HEADER",
                (Func<int, List<object[]>>)(page => new List<object[]> { DocumentPrinter.GetContent("STR", "", "HEADER PAGE " + page) }), "", "" } };
            var lines = new List<string>();
            for (int i = 1; i <= 20; i++)
                lines.Add("LINE " + i.ToString("D2"));
            rows.AddRange(Receipt(lines.ToArray()));

            Assert.Equal(0, printer.PrintData(rows, 1));

            string[] pages = cups.NextPages();
            Assert.Equal(2, pages.Length);
            Assert.Contains("HEADER PAGE 1", pages[0]);
            Assert.Contains("LINE 01", pages[0]);
            Assert.Contains("HEADER PAGE 2", pages[1]);
            Assert.Contains("LINE 20", pages[1]);
            Assert.DoesNotContain("LINE 20", pages[0]);
            Assert.DoesNotContain("LINE 01", pages[1]);

            // The next receipt on the same printer starts with no row printed.
            rows.RemoveRange(6, 17);
            Assert.Equal(0, printer.PrintData(rows, 1));
            string next = string.Join("\n", cups.NextPages());
            Assert.Contains("LINE 01", next);
            Assert.Contains("LINE 03", next);
        }

        [Fact]
        public void PagedReceiptWithoutAHeaderEndsWithEveryRowOnceInEachCopy()
        {
            var cups = new CupsPdf();
            var printer = Printer();
            printer.SetPageBreaker(300);
            int height = printer.GetBitmap(Receipt("A", "B", "C", "D")).Height;
            var lines = new List<string>();
            for (int i = 1; i <= 30; i++)
                lines.Add("LINE " + i.ToString("D2"));

            // Run on a task with a 20-second limit so that paging which never ends fails the test
            // instead of hanging it; two copies are asked for.
            var job = System.Threading.Tasks.Task.Run(() => printer.PrintData(Receipt(lines.ToArray()), 2));
            Assert.True(job.Wait(TimeSpan.FromSeconds(20)), "paging did not end");

            Assert.Equal(0, job.Result);
            for (int copy = 0; copy < 2; copy++)
            {
                string[] pages = cups.NextPages();
                // Thirty lines on 300-unit pages take more than one page, and each copy comes out
                // as its own PDF.
                Assert.InRange(pages.Length, 2, 5);
                string text = string.Join("\n", pages);
                foreach (string line in lines)
                    Assert.Single(System.Text.RegularExpressions.Regex.Matches(text, line));
            }
            // A bitmap after the paged print starts with no row printed.
            Assert.Equal(height, printer.GetBitmap(Receipt("A", "B", "C", "D")).Height);
        }

        [Fact]
        public void NarrowPaperPrintsInsideItsLeftMargin()
        {
            var cups = new CupsPdf();
            var size = new SizeF(200, 3000);
            var printer = new DocumentPrinter(CupsPdf.Queue, clsPOSPrint.PRINTTYPE.EP500, "", size, size);
            var rows = new List<object[]> { DocumentPrinter.GetContent("FORMAT", "NEAR"), DocumentPrinter.GetContent("STR", "", "LEFT") };

            Assert.Equal(0, printer.PrintData(rows, 1));

            // Paper under 230 wide starts 10 units in from its edge, where wider paper starts at 0.
            string word = System.Text.RegularExpressions.Regex.Match(cups.NextPages("-bbox")[0], "xMin=\"([0-9.]+)\"[^>]*>LEFT<").Groups[1].Value;
            // pdftotext -bbox gives each word's xMin; LEFT must start between 9 and 12.
            Assert.InRange(double.Parse(word, System.Globalization.CultureInfo.InvariantCulture), 9.0, 12.0);
        }

        [Fact]
        public void PrintRecLeavesThePaperAsItFoundIt()
        {
            // Cairo draws no bitmap taller than 32767 pixels, and PrintRec triples the height.
            var size = new SizeF(283, 3000);
            var printer = new DocumentPrinter(CupsPdf.Queue, clsPOSPrint.PRINTTYPE.EP500, "", size, size);
            // Printable width before PrintRec, checked again after both calls.
            int width = printer.GetPrinterMaxWidth();

            Size first = printer.PrintRec(Receipt("MY SHOP", "ITEM 1    5.00")).Size;

            // A second call over the same rows gives the same size, so PrintRec keeps no state
            // between calls.
            Assert.Equal(first, printer.PrintRec(Receipt("MY SHOP", "ITEM 1    5.00")).Size);
            Assert.Equal(width, printer.GetPrinterMaxWidth());
        }

        [Fact]
        public void PrintFailuresAreReported()
        {
            // -2 when the printer is not installed.
            Assert.Equal(-2, Printer("NoSuchPrinter").PrintData(Receipt("NEVER"), 1));

            var cups = new CupsPdf();
            var printer = Printer();
            Exception error = null;
            bool succeeded = false;
            printer.ErrorOccuredWhilePrinting += e => error = e;
            printer.PrintingSuccess += () => succeeded = true;
            List<object[]> rows = Receipt("BEFORE THE FAULT");
            // LINECONTINUOUS expects numbers, so this row fails while printing. The job still
            // returns 0 and prints the rows before it. It reports the FormatException through
            // ErrorOccuredWhilePrinting and does not raise PrintingSuccess.
            rows.Add(DocumentPrinter.GetContent("STR", "LINECONTINUOUS", "not,a,number"));

            Assert.Equal(0, printer.PrintData(rows, 1));
            Assert.Contains("BEFORE THE FAULT", cups.NextPages()[0]);
            Assert.IsType<System.FormatException>(error);
            Assert.False(succeeded);
        }

        [Fact]
        public void LanguageCodesRaiseFontSizesByTheirSettings()
        {
            // CF124 in PrintXP.ini: 1 at index 4 (R00), 2 at 8 (B00), 3 at 9 (K00 to K02).
            var sizes = new List<float>();
            // Each language code adds its CF124 value to FONT1's size of 8: R00 gives 9, B00 10
            // and K00 11, while K03 and ENG add nothing.
            foreach (string language in new[] { "R00", "B00", "K00", "K03", "ENG" })
                sizes.Add(Printer("NoSuchPrinter", language).GetFont("FONT1").Size);
            Assert.Equal(new[] { 9f, 10f, 11f, 8f, 8f }, sizes);
        }
    }
}

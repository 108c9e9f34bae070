/*
 * Renders a receipt, given as a list of command rows, onto a GDI+ surface: a printer page through
 * PrintDocument or an in-memory bitmap. Each row is an object array whose first element names an
 * operation such as STR, IMAGE, LOGO, DIRECTIMAGE, BARCODE, FONT, COLOR, FORMAT, BOX, VERTICALLINE
 * or FIJI_INVOICE. DrawBitmapOfReceipt walks the rows in order and moves m_PrintPaper.Y down as a
 * drawing cursor. PrintData attaches a PrintPage handler through setPrintContent, applies SetCalc
 * for each copy and calls Print. GetBitmap and PrintRec draw into bitmaps and restore what they
 * change. A Y limit from SetPageBreaker splits long receipts, with paging state kept in fields.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace PrintXP.POSPrinter
{
    using ZENMETOR.Util;
    using Newtonsoft.Json;
    using CALDEFEN;
    using PRINTPOS;
    using System.Data;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using BarcodeLib;
    using System.IO.Ports;
    using Models.SDC.Fiji;
    using QRCoder;

    /// <summary>
    /// Cursor rectangle, current font, brush, format, open box and paging state all live in
    /// instance fields that every drawing path reads and changes without locking, so calls on one
    /// instance must not overlap.
    /// </summary>
    public class DocumentPrinter : IDisposable
    {
        #region 필드
        /// <summary>
        /// Printer Name
        /// </summary>
        private string m_strPrinterName = string.Empty;
        private string m_strLanguage = string.Empty;
        /// <summary>
        /// 프린터 타입
        /// </summary>
        CALDEFEN.clsPOSPrint.PRINTTYPE m_prttype;
        /// <summary>
        /// 프린터 폰트
        /// </summary>
        public Font m_PrintFont = new Font("System", 8, FontStyle.Regular);
        /// <summary>
        /// 프린터 폰트 색
        /// </summary>
        private SolidBrush m_PrintFontColor = new SolidBrush(Color.Black);
        /// <summary>
        /// 구분선 작은폰트 색
        /// </summary>
        private SolidBrush m_SmallLinePrintFontColor = new SolidBrush(Color.LightGray);
        /// <summary>
        /// Print Document
        /// </summary>
        public PrintDocument m_PrintDoc;
        /// <summary>
        /// 프린트 페이지 면
        /// </summary>
        Rectangle m_PrintPaper;
        /// <summary>
        /// Default layout for plain text rows. MEMO, STORENAME and the fallback STR branch set
        /// flags and trimming on this same object, so those settings stay for later rows until a
        /// FORMAT row swaps in a fresh StringFormat.
        /// </summary>
        public StringFormat m_PrintFormat = new StringFormat();
        /// <summary>
        /// 구분선
        /// </summary>
        string m_Line1 = "----------------------------------------------------";
        /// <summary>
        /// m_Line2 is drawn at 0.57 of m_fontSize and m_LineSmall in a fixed 6-point light grey
        /// font; GetBitmap swaps in its own divider strings while it renders and puts them back
        /// afterwards.
        /// </summary>
        string m_Line2 = "=========================================================";
        string m_Line3 = "----------------------------------------------------";
        string m_LineSmall = "----------------------------------------------------------------------------------------------------------";
        /// <summary>
        /// 폰트 사이즈
        /// </summary>
        private float m_fontSize = 12.44f;
        /// <summary>
        /// 프린터 PixePoint Y
        /// </summary>
        private int m_PrinterPointY;
        /// <summary>
        /// 프린터 프린터 영역
        /// </summary>
        private SizeF m_printableSize;
        /// <summary>
        /// 프린터 프린터 FontWidth
        /// </summary>
        private int m_PrinterFontWidth;
        /// <summary>
        /// When set, IMAGE rows on paper at least 190 wide and LOGO rows on paper narrower than 190
        /// rescale the loaded picture to this size before drawing it.
        /// </summary>
        public Size? custom_logo_size;
        /// <summary>
        /// Points added to the 8 to 16 point sizes in GetFont and to the per-row step in SetFont.
        /// The constructor fills it from configuration, setFontSize overrides it, SetFont forces -1
        /// on paper narrower than 190, and GetBitmap uses 11 while rendering.
        /// </summary>
        private float addFontSize = 0;
        /// <summary>
        /// Read only by FIJI_INVOICE rows: when true no QR code is drawn and the verification URL
        /// is printed as text in its place.
        /// </summary>
        public bool EmailSend { get; set; }
        /// <summary>
        /// Set when DrawBitmapOfReceipt catches an exception and cleared at the start of each of
        /// its calls, so after a multi-page job it reflects only the last page drawn;
        /// SendStringToPrinter skips PrintingSuccess while it is true.
        /// </summary>
        private bool DrawBitmapOfReceiptError = false;

        /// <summary>
        /// Default logo folder and file. A LOGO row overwrites both, so IMAGE rows drawn after it
        /// on this instance read the LOGO row's paths.
        /// </summary>
        private string dirPath = Application.StartupPath + "\\IMAGE\\logo";
        private string logoPath = Application.StartupPath + "\\IMAGE\\logo\\printlogo.jpg";

        /// <summary>
        /// Only fonts built later, by FONT rows or VALFONT_ settings, pick up the new size; the
        /// font already in m_PrintFont keeps its size.
        /// </summary>
        public void setFontSize(float size)
        {
            addFontSize = size;
        }

        /// <summary>
        /// Raised from DrawBitmapOfReceipt when a row fails to draw and from SendStringToPrinter
        /// when Print throws.
        /// </summary>
        public event Action<Exception> ErrorOccuredWhilePrinting = null;
        /// <summary>
        /// Raised once per copy after Print returns, unless the last page drawn set the drawing
        /// error flag.
        /// </summary>
        public event Action PrintingSuccess = null;
        #endregion

        /// <summary>
        /// Resolves the printer, the drawing area and the extra font size. Explicit printable sizes
        /// win over the printer's PrintableArea, picked by the printer's default orientation.
        /// Without an installed printer m_PrintDoc stays null, so PrintData returns -2 while
        /// GetBitmap and PrintRec still render from printableSize.
        /// </summary>
        public DocumentPrinter(string _printerName, clsPOSPrint.PRINTTYPE _prttype, string _strLanguage, SizeF? printableSize, SizeF? printableSizeLandscape)
        {

            m_prttype = _prttype;
            // The out parameter receives _printerName exactly as given, whether or not a matching
            // printer was found.
            bool printerExists = CheckPrintDriver(_printerName, out m_strPrinterName);
            clsUtil.writeinfolog(_printerName);

            if (printerExists)
            {
                if (!string.IsNullOrEmpty(m_strPrinterName))
                {
                    // The printer name is set before DefaultPageSettings is read below, so
                    // orientation and printable area come from this printer.
                    m_PrintDoc = new PrintDocument();
                    m_PrintDoc.PrinterSettings.PrinterName = m_strPrinterName;

                    // false : 폰트 출력 정렬 오류. Fallback 옵션
                    m_PrintDoc.PrintController = new StandardPrintController();

                    if (m_PrintDoc.DefaultPageSettings.Landscape)
                    {
                        m_printableSize = (!printableSizeLandscape.HasValue) ? m_PrintDoc.DefaultPageSettings.PrintableArea.Size : printableSizeLandscape.Value;
                    }
                    else
                    {
                        m_printableSize = (!printableSize.HasValue) ? m_PrintDoc.DefaultPageSettings.PrintableArea.Size : printableSize.Value;
                    }

                    // Fractions are dropped: the default 283.7438 width gives a 283-pixel-wide
                    // paper rectangle.
                    m_PrintPaper.Width = (int)m_printableSize.Width;
                    m_PrintPaper.Height = (int)m_printableSize.Height;

                    m_PrintFormat.Alignment = StringAlignment.Near;

                    // Below 190 the divider font shrinks from 12.44 to 9.2 points; the same 190
                    // threshold switches images, logos and barcodes to their small forms and makes
                    // SetFont force addFontSize to -1.
                    if (m_printableSize.Width < 190)
                    {
                        m_fontSize = 9.2F;
                    }
                }
            }
            else
            {
                // No matching printer: printableSize must have a value here, and the landscape
                // size is not consulted.
                m_printableSize = printableSize.Value;

                m_PrintPaper.Width = (int)m_printableSize.Width;
                // The height is fixed here rather than taken from printableSize.
                m_PrintPaper.Height = 12897;

                m_PrintFormat.Alignment = StringAlignment.Near;

                if (m_printableSize.Width < 190)
                {
                    m_fontSize = 9.2F;
                }
            }


            // For R00, B00 and K00 to K02 a non-empty configuration value under CF124 at index 4,
            // 8 or 9 becomes addFontSize, and int.Parse throws out of the constructor when that
            // value is not an integer. An empty value leaves addFontSize at 0; every other code,
            // K03 and K04 included, sets 0.
            switch (_strLanguage)
            {
                case "R00":
                    if (clsConfig.codevals("CF124", 4) != null && clsConfig.codevals("CF124", 4) != "")
                        addFontSize = int.Parse(clsConfig.codevals("CF124", 4));
                    break;
                case "B00":
                    if (clsConfig.codevals("CF124", 8) != null && clsConfig.codevals("CF124", 8) != "")
                        addFontSize = int.Parse(clsConfig.codevals("CF124", 8));
                    break;
                case "K00":
                case "K01":
                case "K02":
                    if (clsConfig.codevals("CF124", 9) != null && clsConfig.codevals("CF124", 9) != "")
                        addFontSize = int.Parse(clsConfig.codevals("CF124", 9));
                    break;
                case "K03":
                case "K04":
                default:
                    addFontSize = 0;
                    break;
            }
        }

        /// <summary>
        /// Passes the same 283.7438 by 12897.54 size for both orientations, so with this overload
        /// the printer's own PrintableArea is never used.
        /// </summary>
        public DocumentPrinter(string _printerName, clsPOSPrint.PRINTTYPE _prttype, string _strLanguage)
            : this(_printerName, _prttype, _strLanguage, new SizeF(283.7438f, 12897.54f),
                      new SizeF(283.7438f, 12897.54f))
        {
        }

        /// <summary>
        /// Case-insensitive match of the name against the installed printers. A null or empty name
        /// returns false without enumerating; if enumeration throws, the error is logged and false
        /// is returned.
        /// </summary>
        public static bool CheckPrintDriver(string _printerName)
        {
            bool isExist = false;
            if (!string.IsNullOrEmpty(_printerName))
            {
                try
                {
                    foreach (string pr in PrinterSettings.InstalledPrinters)
                    {
                        if (string.Compare(pr, _printerName, true) == 0)
                        {
                            isExist = true;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exact, case-sensitive comparison with that message text; only then is
                    // message 6318 shown to the user before the log entry is written.
                    if (string.Compare(ex.Message, "The RPC server is unavailable") == 0)
                    {
                        using (F_BAS_MESSAGE m = new F_BAS_MESSAGE("", clsConfig.getmsg("6318")))
                        {
                            m.ShowDialog();
                        }
                    }

                    clsUtil.writeerrlog("Error Checking System Printers" + Environment.NewLine + ex.ToString(), true);
                }
            }
            return isExist;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null stays null,
        /// and string.Format then renders it as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reads PORT from POSUNIT for the given BAS_PT and this station's POS id, and returns true
        /// only when that value is non-empty and also names an installed printer.
        /// </summary>
        public static bool CheckKitchenPrintDriver(string _baspt)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT PORT FROM POSUNIT");
            sb.AppendLine(string.Format("  WHERE BAS_PT = '{0}'", EscapeSqlValue(_baspt.Trim())));
            sb.AppendLine(string.Format("  AND POS_ID = '{0}'", EscapeSqlValue(clsUtil.getposid().Trim())));
            string str_prt = clsDBProcess.DBSelect(sb.ToString(), true);
            return (str_prt != string.Empty && CheckPrintDriver(str_prt));
        }

        /// <summary>
        /// Same lookup for an explicit POS id, which is escaped but not trimmed, unlike _baspt.
        /// </summary>
        public static bool CheckKitchenPrintDriver(string _baspt, string posID)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT PORT FROM POSUNIT");
            sb.AppendLine(string.Format("  WHERE BAS_PT = '{0}'", EscapeSqlValue(_baspt.Trim())));
            sb.AppendLine(string.Format("  AND POS_ID = '{0}'", EscapeSqlValue(posID)));
            string str_prt = clsDBProcess.DBSelect(sb.ToString(), true);
            return (str_prt != string.Empty && CheckPrintDriver(str_prt));
        }

        /// <summary>
        /// Returns the PORT value as DBSelect gives it, without checking that a printer with that
        /// name is installed.
        /// </summary>
        public static string GetKitchenPrintPort(string _baspt)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT PORT FROM POSUNIT");
            sb.AppendLine(string.Format("WHERE BAS_PT = '{0}'", EscapeSqlValue(_baspt.Trim())));
            sb.AppendLine(string.Format("  AND POS_ID = '{0}'", EscapeSqlValue(clsUtil.getposid().Trim())));
            return clsDBProcess.DBSelect(sb.ToString(), true);
        }

        public static string GetKitchenPrintPort(string _baspt, string posID)
        {
            var sb = new StringBuilder();
            sb.AppendLine("SELECT PORT FROM POSUNIT");
            sb.AppendLine(string.Format("WHERE BAS_PT = '{0}'", EscapeSqlValue(_baspt.Trim())));
            sb.AppendLine(string.Format("  AND POS_ID = '{0}'", EscapeSqlValue(posID)));
            return clsDBProcess.DBSelect(sb.ToString(), true);
        }

        /// <summary>
        /// Unlike the one-argument overload this enumerates printers even for a null or empty name,
        /// which then matches nothing and returns false.
        /// </summary>
        public static bool CheckPrintDriver(string _printerName, out string outPrinterName)
        {
            bool isExist = false;

            try
            {
                foreach (string pr in PrinterSettings.InstalledPrinters)
                {
                    if (string.Compare(pr, _printerName, true) == 0)
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (string.Compare(ex.Message, "The RPC server is unavailable") == 0)
                {
                    using (F_BAS_MESSAGE m = new F_BAS_MESSAGE("", clsConfig.getmsg("6318")))
                    {
                        m.ShowDialog();
                    }
                }

                clsUtil.writeerrlog("Error Checking System Printers" + Environment.NewLine + ex.ToString(), true);
            }
            finally
            {
                // Assigned in finally so the out value is set even when enumeration throws.
                outPrinterName = _printerName;
            }

            return isExist;
        }

        /// <summary>
        /// Turns string rows into object rows so both public overloads share one drawing path under
        /// the document name "POS Driver Print".
        /// </summary>
        public int PrintData(List<string[]> _al, int _numcopy)
        {
            return PrintData(_al.Select(x => x.Select(y => (object)y).ToArray()).ToList(), _numcopy,
                "POS Driver Print");
        }

        public int PrintData(List<object[]> _al, int _numcopy)
        {
            return PrintData(_al, _numcopy,
                "POS Driver Print");
        }

        /// <summary>
        /// Returns 0 when every copy printed, -2 when there is no print document or a copy fails,
        /// and -1 when anything else throws. Each copy is a separate Print call and so a separate
        /// print job; zero or negative copies print nothing and return 0.
        /// </summary>
        private int PrintData(List<object[]> _al, int _numcopy, string _docName)
        {
            // No printer matched in the constructor, so there is nothing to print on.
            if (m_PrintDoc == null)
                return -2;

            // The job starts from the paper as it was before, not where the last receipt ended.
            Rectangle paper = m_PrintPaper;
            // The previous receipt's handler goes, so only this receipt is drawn.
            m_PrintDoc.PrintPage -= printPageHandler;
            setPrintContent(_al, m_prttype); // Receipt Content 

            try
            {
                for (int i = 0; i < _numcopy; i++)
                {
                    // Each copy starts on page 1 with no row printed, on the paper as it was before.
                    pageCount = 1;
                    lastElementInPreviousPage = null;
                    m_PrintPaper = paper;
                    // SetCalc shrinks the rectangle starting from the restored paper, so on narrow
                    // paper the 28-pixel width cut is applied once per copy instead of piling up
                    // across copies.
                    SetCalc();

                    // Print runs the PrintPage handler for every page before it returns; a failed
                    // copy stops the loop, and the finally block still restores the paper.
                    if (SendStringToPrinter(m_strPrinterName, _docName) == false)
                    {
                        return -2;
                    }

                    // Pauses 2 ms before the next copy's job is started.
                    System.Threading.Thread.Sleep(2);
                }
            }
            catch
            {
                // Anything thrown outside SendStringToPrinter's own catch, such as a rethrow from
                // SetCalc, becomes -1.
                return -1;
            }
            finally
            {
                m_PrintPaper = paper;
            }

            return 0;
        }

        public Bitmap GetBitmap(List<string[]> _al, int? customWidth = null)
        {
            return GetBitmap(_al.Select(x => x.Select(y => (object)y).ToArray()).ToList(), customWidth);
        }

        public Bitmap GetBitmap(List<object[]> _al, int? customWidth = null)
        {
            // Renders 576 pixels wide by default, with enlarged fonts and longer dividers. The
            // finally block restores sizes, dividers and the paper even when drawing throws.
            // m_Line3 gets the saved m_Line1, which has the same dashes as the original m_Line3.
            int width = customWidth ?? 576;
            float oldSize = m_fontSize;
            float oldAddFontSize = addFontSize;
            var oldLine1 = m_Line1;
            var oldLine2 = m_Line2;
            Rectangle oldPaper = m_PrintPaper;
            // Resets paging so a BEGIN_HEADER function sees page 1 and no row is skipped because
            // of an earlier print; a limit set by SetPageBreaker still stops drawing at its Y.
            // SetCalc is not applied, so drawing starts from m_PrintPaper's current X and Y.
            pageCount = 1;
            lastElementInPreviousPage = null;

            // PrinterFont
            m_fontSize = 22f;
            // Worked: during this render FONT2 becomes 10 + 11 = 21 points, unless paper narrower
            // than 190 makes SetFont reset addFontSize to -1. A font already in m_PrintFont keeps
            // its size until a FONT row replaces it.
            addFontSize = 11f;
            m_Line1 = "---------------------------------------------------------";
            m_Line2 = "========================================================";
            m_Line3 = m_Line1;

            try
            {
                m_PrintPaper.Width = width;
                // The canvas is as tall as the paper rectangle, for example 12897 pixels with the
                // default sizes, so content drawn below that height is cut off.
                using (Bitmap printedBitmap = new Bitmap(width, m_PrintPaper.Height))
                {
                    using (Graphics graph = Graphics.FromImage(printedBitmap))
                    {
                        graph.Clear(Color.White);
                        DrawBitmapOfReceipt(_al, graph);
                        // Returns the strip from the top down to the final cursor Y, so the image
                        // height follows the drawn content rather than the paper.
                        return printedBitmap.Clone(new Rectangle(0, 0, width, m_PrintPaper.Y),
                            PixelFormat.Undefined);
                    }
                }
            }
            finally
            {
                m_Line1 = oldLine1;
                m_Line2 = oldLine2;
                m_Line3 = oldLine1;
                m_fontSize = oldSize;
                addFontSize = oldAddFontSize;
                m_PrintPaper = oldPaper;
            }
        }

        private Bitmap ResizeImage(Bitmap image, int width, int height)
        {
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                // High quality downsizing ( 큰 이미지 -> 작은 이미지 )
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel,
                        wrapMode);
                }
            }

            return destImage;
        }


        // Receipt 전체폭 및 높이 계산
        private void SetCalc()
        {
            // Puts the origin back at 0,0 and, when the printable width is under 230, moves it to
            // X 10, Y 2 and cuts 28 from the width: a 200-wide paper becomes X 10, Y 2, width 172,
            // while 283-wide paper keeps X 0, Y 0 and its width. A failure is logged and rethrown
            // to PrintData.
            try
            {
                // this is meant to get the real width of the printable area of the printer.
                m_PrintPaper.X = 0;
                m_PrintPaper.Y = 0;

                if (m_printableSize.Width < 230)
                {
                    m_PrintPaper.X += 10;
                    m_PrintPaper.Y = 2;
                    m_PrintPaper.Width -= 28;
                }
                else if (m_printableSize.Width < 190)
                {
                    m_PrintPaper.X += 2;
                    m_PrintPaper.Width -= 3;
                }

            }
            catch (Exception ex)
            {
                clsUtil.writeerrlog("SetCalc error" + ex.ToString(), true);
                throw;
            }
        }

        // SendStringToPrinter
        private bool SendStringToPrinter(string _strPrinterName, string _docName)
        {
            // Returns false without printing when the name is empty. A Print failure is logged,
            // reported through ErrorOccuredWhilePrinting and returned as false instead of thrown.
            try
            {
                if (string.IsNullOrEmpty(_strPrinterName))
                    return false;

                clsUtil.writeinfolog("printing" + _strPrinterName);
                m_PrintDoc.DocumentName = _docName;
                // Raises PrintPage for each page, each running setPrintContent's handler, before
                // returning.
                m_PrintDoc.Print();


                // The flag reflects only the last page drawn, because each DrawBitmapOfReceipt
                // call clears it at its start.
                if (!DrawBitmapOfReceiptError)
                {
                    PrintingSuccess?.Invoke();
                }

                return true;
            }
            catch (Exception ex)
            {
                clsUtil.writeerrlog(
                    "SendStringToPrinter exception:" + ex.ToString() + Environment.NewLine, true);
                ErrorOccuredWhilePrinting?.Invoke(ex);
                return false;
            }
        }

        /// <summary>
        /// One-based page number of the current job, handed to BEGIN_HEADER and
        /// ON_NEXT_PAGE_DELEGATE functions; PrintData, GetBitmap and PrintRec reset it to 1.
        /// </summary>
        int pageCount = 1;
        /// <summary>
        /// Kept so PrintData can detach the previous receipt's handler before setPrintContent
        /// attaches a new one.
        /// </summary>
        private PrintPageEventHandler printPageHandler;
        /// <summary>
        /// Attaches a PrintPage handler that closes over this receipt's rows; the handler draws one
        /// page per event and asks for another page while paging says rows remain.
        /// </summary>
        private void setPrintContent(List<object[]> _al, clsPOSPrint.PRINTTYPE m_prttype)
        {
            Rectangle originalRectangle = m_PrintPaper;
            // Each page starts from the rectangle that SetCalc set up for the copy's first page,
            // so Y goes back to the top while lastElementInPreviousPage carries the row position
            // forward.
            // shouldContinueInAnotherPage is cleared first so a page that fits everything ends the
            // job.
            printPageHandler = delegate (object sender, PrintPageEventArgs e)
            {
                // pageCount is reset to 1 for every copy, so each copy recaptures the rectangle
                // that SetCalc produced for it.
                if (pageCount == 1)
                    originalRectangle = m_PrintPaper;
                m_PrintPaper = originalRectangle;
                // Cleared before drawing; only CanContinueOnTheSamePage sets it, when a row does
                // not fit under the page limit and text rows remain.
                shouldContinueInAnotherPage = false;
                DrawBitmapOfReceipt(_al, e.Graphics);
                // The print system raises PrintPage again while this is true.
                e.HasMorePages = shouldContinueInAnotherPage;

                if (e.HasMorePages)
                {
                    pageCount++;
                }
            };
            m_PrintDoc.PrintPage += printPageHandler;
        }


        /// <summary>
        /// Draws rows in order onto the given surface, moving m_PrintPaper.Y down as it goes; most
        /// STR rows end in a shared step of 13 + m_PrinterPointY, while other handlers move the
        /// cursor themselves and skip it. An exception is logged, sets the error flag and raises
        /// ErrorOccuredWhilePrinting; rows after the failing one are not drawn.
        /// </summary>
        private void DrawBitmapOfReceipt(List<object[]> _al, Graphics graphics)
        {
            try
            {
                DrawBitmapOfReceiptError = false;

                // Column index to widest SharedAuto width, built lazily by SetSharedAutoSizeCache
                // for the ALIGNCOLUMNS rows up to the next RESET_ALIGNCOLUMNS_CACHE row.
                Dictionary<int, int> maxAutoSharedWidth = null;
                // Holds the index in _al just after the last RESET_ALIGNCOLUMNS_CACHE row seen, or
                // null before any.
                int?
                    maxAutoSharedWidthSkip =
                        null; // если карта maxAutoSharedWidth уже построена перешагиваем через первые строки
                // A header is used only when some element of the first row equals BEGIN_HEADER;
                // the function in element 1 of the first row whose element 0 is BEGIN_HEADER is
                // called with pageCount. An empty list makes _al[0] throw, which the catch below
                // logs and reports.
                List<object[]> available_header_data = _al[0].Any(x => x.Equals("BEGIN_HEADER"))
                    ? (_al.FirstOrDefault(x => x[0].Equals("BEGIN_HEADER"))?[1] as Func<int, List<object[]>>)?.Invoke(
                        pageCount)
                    : null;
                // Header rows go in front, so indexes in data count them: with a two-row header,
                // _al[0] sits at index 2.
                List<object[]> data = (available_header_data == null) ? _al : available_header_data.Concat(_al).ToList();
                int i = -1;
                foreach (object[] m in data)
                {
                    i++;
                    // -1 skips a row drawn on an earlier page, -2 ends this page because not even
                    // one text line fits, 0 draws the row.
                    int headerLogic = HandleHeaderAndPageCountLogic(graphics, data, available_header_data, m, i);

                    if (headerLogic == -1)
                    {
                        continue;
                    }
                    else if (headerLogic == -2)
                    {
                        return;
                    }

                    // Operation names are matched case-insensitively; an unknown name falls to
                    // default and is skipped without moving the cursor.
                    string oper = m[0].ToString().ToUpper();

                    switch (oper)
                    {
                        case "STR":
                            // For STR rows element 1 picks the layout and element 2 carries the
                            // text or options.
                            if (m[1].ToString().ToUpper() == "LINE1")
                            {
                                StringFormat format = new StringFormat();
                                format.Alignment = StringAlignment.Near;
                                format.FormatFlags = StringFormatFlags.NoWrap;

                                // The layout box is 50 wider than the paper, and with NoWrap the
                                // dashes run on past the paper width instead of wrapping onto a
                                // second line.
                                Rectangle rect = new Rectangle(m_PrintPaper.X, m_PrintPaper.Y,
                                    m_PrintPaper.Width + 50, m_PrintPaper.Height);
                                if (m[2].ToString().ToUpper() == "SMALL")
                                    using (Font font = new Font("System", 6))
                                        graphics.DrawString(m_LineSmall, font,
                                            m_SmallLinePrintFontColor, rect, format);
                                else
                                    using (Font font = new Font("System", m_fontSize))
                                        graphics.DrawString(m_Line1, font,
                                            m_PrintFontColor, rect, format);
                            }
                            else if (m[1].ToString().ToUpper() == "LINE2")
                            {
                                StringFormat format = new StringFormat();
                                format.Alignment = StringAlignment.Near;
                                format.FormatFlags = StringFormatFlags.NoWrap;
                                // Worked: 12.44 × 0.57 ≈ 7.09 points on wide paper, 9.2 × 0.57 ≈
                                // 5.24 on paper narrower than 190, and 22 × 0.57 = 12.54 inside
                                // GetBitmap.
                                using (Font font = new Font("System", m_fontSize * 0.57f))
                                    graphics.DrawString(m_Line2, font,
                                        m_PrintFontColor, m_PrintPaper, format);
                            }
                            else if (m[1].ToString().ToUpper() == "LINE3")
                            {
                                StringFormat format = new StringFormat();
                                format.Alignment = StringAlignment.Near;
                                format.FormatFlags = StringFormatFlags.NoWrap;
                                using (Font font = new Font("System", m_fontSize))
                                    graphics.DrawString(m_Line3, font,
                                        m_PrintFontColor, m_PrintPaper, format);
                            }
                            else if (m[1].ToString().ToUpper() == "LINECONTINUOUS")
                            {
                                float width = 1;
                                int paddingLeft = 0;
                                int paddingTop = 0;
                                // Options are "penWidth,topFactor,leftFactor,moveToNextRow", the
                                // factors scaling the size of an "A" in the current font. Worked:
                                // "2,0.5,1,true" with an "A" of 10 by 14 gives a 2-pixel pen, top
                                // padding 7, left padding 10, and an 8-pixel cursor move.
                                string[] options = m[2].ToString().Split(',');
                                SizeF paddingElementSize =
                                    graphics.MeasureString("A", m_PrintFont, m_PrintPaper.Width);
                                width = float.Parse(options[0]);
                                paddingTop = (int)Math.Ceiling((paddingElementSize.Height * float.Parse(options[1])));
                                paddingLeft = (int)Math.Ceiling((paddingElementSize.Width * float.Parse(options[2])));
                                bool moveToNextRow = Convert.ToBoolean(options[3]);
                                // The line ends at x equal to the paper width, and its Y includes
                                // m_PrinterPointY plus the top padding.
                                graphics.DrawLine(new Pen(Color.Black, width), m_PrintPaper.X + paddingLeft,
                                    m_PrintPaper.Y + m_PrinterPointY + paddingTop,
                                    m_PrintPaper.Width,
                                    m_PrintPaper.Y + m_PrinterPointY + paddingTop);

                                // LINECONTINUOUS is excluded from the shared step below, so
                                // without this flag the cursor stays where it was.
                                if (moveToNextRow)
                                {
                                    m_PrintPaper.Y += 8;
                                    m_PrintPaper.Height += 8;
                                }
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNDOUBLE")
                            {
                                // A false result means the row did not fit under the page limit;
                                // the page ends here and the next page resumes from this row.
                                bool success = DrawAlignDouble(m, data, graphics, false);
                                if (!success)
                                    return;
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNCOLUMNS")
                            {

                                // Builds the shared width map on the first ALIGNCOLUMNS row after
                                // the start or after a reset, so every row in that stretch gets
                                // the same SharedAuto column widths.
                                SetSharedAutoSizeCache(_al, graphics, ref maxAutoSharedWidth, maxAutoSharedWidthSkip);

                                bool success = DrawAlignColumns(m, data, graphics, false, maxAutoSharedWidth);
                                if (!success)
                                    return;
                                // DrawAlignColumns already advanced the cursor by the tallest
                                // column, so the shared step is skipped.
                                continue;
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNCOLUMNSREVR")
                            {

                                SetSharedAutoSizeCache(_al, graphics, ref maxAutoSharedWidth, maxAutoSharedWidthSkip);

                                bool success = DrawAlignColumns(m, data, graphics, true, maxAutoSharedWidth);
                                if (!success)
                                    return;
                                continue;
                            }
                            else if (m[1].ToString().ToUpper() == "RESET_ALIGNCOLUMNS_CACHE")
                            {
                                maxAutoSharedWidth = null;
                                // Uses the index in _al, not in data, so the next cache build
                                // starts scanning after this row.
                                maxAutoSharedWidthSkip = _al.IndexOf(m) + 1;
                                continue;
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNDOUBLEREVR")
                            {
                                bool success = DrawAlignDouble(m, data, graphics, true);
                                if (!success)
                                    return;
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNTRIPLE")
                            {
                                //Amount
                                string[] Str = m[2].ToString().Split('|');
                                // With a split the parts are drawn left, centred and right over
                                // the full paper width on the same line; text without a separator
                                // is drawn whole with m_PrintFormat.
                                if (Str.Length > 1)
                                {
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Near;
                                    graphics.DrawString(Str[0], m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                                    format.Alignment = StringAlignment.Center;
                                    graphics.DrawString(Str[1], m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                                    format.Alignment = StringAlignment.Far;
                                    graphics.DrawString(Str[2], m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                                }
                                else
                                {
                                    graphics.DrawString(m[2].ToString(), m_PrintFont, m_PrintFontColor, m_PrintPaper,
                                        m_PrintFormat);
                                }
                            }
                            else if (m[1].ToString().ToUpper() == "ALIGNTRIPLE2")
                            {
                                //Amount
                                string[] Str = m[2].ToString().Split('|');
                                // An optional fourth part widens the left part's wrapping width by
                                // that many "A" widths beyond half the paper; a non-numeric value
                                // leaves 0.
                                int offset = 0;
                                if (Str.Length == 4)
                                {
                                    Int32.TryParse(Str[3], out offset);
                                }

                                SizeF letterSize = graphics.MeasureString("A", m_PrintFont);

                                if (Str.Length > 1)
                                {

                                    // Measured with trailing spaces and at most half the paper
                                    // width plus the offset, so a long left part wraps inside that
                                    // box instead of running into the centre part.
                                    var size = graphics.MeasureString(Str[0], m_PrintFont, m_PrintPaper.Width / 2 + (int)(offset * letterSize.Width), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));
                                    Rectangle rek = new Rectangle(m_PrintPaper.X, m_PrintPaper.Y, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Near;
                                    graphics.DrawString(Str[0], m_PrintFont, m_PrintFontColor, rek, format);
                                    format.Alignment = StringAlignment.Center;
                                    graphics.DrawString(Str[1], m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                                    format.Alignment = StringAlignment.Far;
                                    graphics.DrawString(Str[2], m_PrintFont, m_PrintFontColor, m_PrintPaper, format);

                                    // Adds one step of 13 + m_PrinterPointY per extra wrapped
                                    // line: a left part three lines tall adds two steps before the
                                    // shared one.
                                    for (int k = 1; k < Math.Round(size.Height / letterSize.Height); k++)
                                    {
                                        m_PrintPaper.Y += 13 + m_PrinterPointY;
                                        m_PrintPaper.Height += 13;
                                    }
                                }
                                else
                                {
                                    graphics.DrawString(m[2].ToString(), m_PrintFont, m_PrintFontColor, m_PrintPaper,
                                        m_PrintFormat);
                                }
                            }
                            else if (m[1].ToString().ToUpper() == "MENU_H")
                            {
                                StringFormat format = new StringFormat();
                                format.Alignment = StringAlignment.Near;
                                graphics.DrawString("QTY     NAME", m_PrintFont, m_PrintFontColor, m_PrintPaper,
                                    format);
                                format.Alignment = StringAlignment.Far;
                                graphics.DrawString("AMOUNT", m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                            }
                            else if (m[1].ToString().ToUpper() == "MEMO")
                            {
                                // This is m_PrintFormat itself, so LineLimit stays set for later
                                // rows.
                                StringFormat format = m_PrintFormat;
                                format.FormatFlags = StringFormatFlags.LineLimit;
                                // Splits on both the platform line break and a bare "\n" so either
                                // form starts a new line, each moving the cursor by its own
                                // measured height.
                                foreach (string s0 in m[2].ToString().Split(new[] { Environment.NewLine, "\n" },
                                    StringSplitOptions.None))
                                {
                                    graphics.DrawString(s0, m_PrintFont, m_PrintFontColor, m_PrintPaper, format);
                                    SizeF sizeTemp = graphics.MeasureString(s0, m_PrintFont, m_PrintPaper.Width);
                                    m_PrintPaper.Y += clsUtil.str2int32(sizeTemp.Height.ToString());
                                    m_PrintPaper.Height += clsUtil.str2int32(sizeTemp.Height.ToString());
                                }
                                continue;
                            }
                            else if (m[1].ToString().ToUpper() == "STORENAME")
                            {
                                // Drawn with LineLimit and word ellipsis in the full paper
                                // rectangle; the cursor moves by the measured height with the
                                // fraction dropped, and the shared step is skipped.
                                StringFormat format = m_PrintFormat;
                                format.FormatFlags = StringFormatFlags.LineLimit;
                                format.Trimming = StringTrimming.EllipsisWord;
                                SizeF size = graphics.MeasureString(m[2].ToString(), m_PrintFont, m_PrintPaper.Width);

                                graphics.DrawString(m[2].ToString(), m_PrintFont, m_PrintFontColor, m_PrintPaper,
                                    format);
                                m_PrintPaper.Y += (int)size.Height;
                                m_PrintPaper.Height += (int)size.Height;
                                continue;
                            }
                            else if (m[1].ToString().ToUpper() == "REVR")
                            {
                                // Paints a black box as wide as the text plus m_PrinterFontWidth,
                                // then writes the text in white over it.
                                graphics.FillRectangle(Brushes.Black, m_PrintPaper.X, m_PrintPaper.Y,
                                    TextRenderer.MeasureText(m[2].ToString(), m_PrintFont).Width +
                                    m_PrinterFontWidth, TextRenderer.MeasureText(m[2].ToString(), m_PrintFont)
                                        .Height);
                                graphics.DrawString(m[2].ToString(), m_PrintFont, new SolidBrush(Color.White),
                                    m_PrintPaper, m_PrintFormat);
                            }
                            else
                            {
                                // Fallback for any other STR layout: plain text that wraps to the
                                // paper width, with LineLimit and word ellipsis set on
                                // m_PrintFormat.
                                StringFormat format = m_PrintFormat;
                                format.FormatFlags = StringFormatFlags.LineLimit;
                                format.Trimming = StringTrimming.EllipsisWord;
                                SizeF size = graphics.MeasureString(m[2].ToString(), m_PrintFont, m_PrintPaper.Width);

                                // The whole measured block must fit under the page limit;
                                // otherwise the page ends before this row is drawn.
                                if (!CanContinueOnTheSamePage(graphics, data, m, (int)Math.Ceiling(size.Height)))
                                {
                                    return;
                                }

                                graphics.DrawString(m[2].ToString(), m_PrintFont, m_PrintFontColor, m_PrintPaper,
                                    format);
                                // Takes 13 off the measured height because the shared step adds 13
                                // + m_PrinterPointY back, so the net move is the text height plus
                                // m_PrinterPointY.
                                m_PrintPaper.Y += clsUtil.str2int32(size.Height - 13);
                                m_PrintPaper.Height += clsUtil.str2int32(size.Height - 13);
                            }

                            break;

                        case "IMAGE":
                            // 폴더 생성
                            DirectoryInfo di = new DirectoryInfo(dirPath);
                            // Creates the logo folder when missing; a missing logo file skips the
                            // row without moving the cursor.
                            if (!di.Exists)
                            {
                                di.Create();
                            }

                            FileInfo fi = new FileInfo(logoPath);
                            if (!fi.Exists)
                            {
                                continue;
                            }

                            var logo = Image.FromFile(fi.FullName);

                            // Paper narrower than 190 gets a fixed 200 by 50 copy drawn at x 0;
                            // wider paper draws the logo stretched from X to the paper width at
                            // its own height, after an optional custom_logo_size rescale.
                            if (m_printableSize.Width < 190)
                            {
                                using (Bitmap small = new Bitmap(logo, new Size(200, 50)))
                                    graphics.DrawImage(small, 0, m_PrintPaper.Y);
                            }
                            else
                            {
                                if (custom_logo_size != null)
                                {
                                    using (Image file = logo)
                                        logo = new Bitmap(file, custom_logo_size.Value);
                                }

                                graphics.DrawImage(logo, m_PrintPaper.X, m_PrintPaper.Y,
                                    m_PrintPaper.Width - m_PrintPaper.X, logo.Height);
                            }


                            // IndexOf yields -1 or a valid index, both below Count, so the cursor
                            // always moves here, by the logo height plus 15.
                            if (_al.IndexOf(m) < _al.Count)
                            {
                                m_PrintPaper.Y += logo.Height + 15;
                                m_PrintPaper.Height += logo.Height;
                            }

                            logo.Dispose();
                            continue;

                        case "DIRECTIMAGE":
                            // Element 1 holds the image as base64 text; invalid base64 throws into
                            // the catch below.
                            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(m[1].ToString())))
                            using (var img = Image.FromStream(ms))
                            {
                                if (m_printableSize.Width < 190)
                                {
                                    using (Bitmap small = new Bitmap(img, new Size(200, 50)))
                                        graphics.DrawImage(small, 0, m_PrintPaper.Y);
                                }
                                else if (m[2].ToString() == "CENTER_X")
                                {
                                    // Worked: on 283-wide paper a 100-pixel image is drawn at x
                                    // 141 - 50 = 91.
                                    graphics.DrawImage(img, ((m_PrintPaper.Width) / 2) - img.Width / 2,
                                        m_PrintPaper.Y);
                                }
                                else
                                {
                                    graphics.DrawImage(img, 0, m_PrintPaper.Y);
                                }

                                if (_al.IndexOf(m) < _al.Count)
                                {
                                    int defaultSkip = 13;
                                    // An element 3 of "Y:n" replaces the default 13-pixel gap:
                                    // "Y:5" moves the cursor by the image height + 5 +
                                    // m_PrinterPointY.
                                    if (m.Length > 3 && m[3] is string skipSetting && skipSetting.StartsWith("Y:"))
                                        defaultSkip = clsUtil.str2int32(skipSetting.Substring(2));
                                    m_PrintPaper.Y += img.Height + defaultSkip + m_PrinterPointY;
                                    m_PrintPaper.Height += img.Height + defaultSkip;
                                }
                            }

                            continue;

                        case "LOGO":
                            // 폴더 생성
                            dirPath = m[1].ToString();
                            DirectoryInfo logoFolder = new DirectoryInfo(dirPath);
                            if (!logoFolder.Exists)
                            {
                                logoFolder.Create();
                            }

                            logoPath = m[2].ToString();
                            FileInfo logoFile = new FileInfo(logoPath);
                            if (!logoFile.Exists)
                            {
                                continue;
                            }

                            var logoImage = Image.FromFile(logoFile.FullName);

                            // On paper narrower than 190 the logo is rescaled to custom_logo_size;
                            // in every case it is drawn at x 0 stretched to the paper width.
                            if (m_printableSize.Width < 190)
                            {
                                using (Image file = logoImage)
                                    logoImage = new Bitmap(file, this.custom_logo_size.Value);
                            }

                            graphics.DrawImage(logoImage, 0, m_PrintPaper.Y, m_PrintPaper.Width, logoImage.Height);

                            if (_al.IndexOf(m) < _al.Count)
                            {
                                m_PrintPaper.Y += logoImage.Height + 15;
                                m_PrintPaper.Height += logoImage.Height;
                            }


                            logoImage.Dispose();

                            continue;

                        case "BARCODE":
                            // The cursor drops 10 before drawing and 83 after, 93 in all for one
                            // barcode row.
                            m_PrintPaper.Y += 10;

                            // Both branches encode CODE39, so element 1 does not change the
                            // output. Narrow paper uses the short form at x 0, wider paper the
                            // normal form at x 15.
                            if (m[1].ToString().ToUpper() == "CODE39")
                            {
                                if (m_printableSize.Width < 190)
                                {
                                    using (Image barcode = SetShortBarcodeImage(m[2].ToString(), TYPE.CODE39))
                                        graphics.DrawImage(barcode, 0, m_PrintPaper.Y);
                                }
                                else
                                {
                                    using (Image barcode = SetBarcodeImage(m[2].ToString(), TYPE.CODE39))
                                        graphics.DrawImage(barcode, 15, m_PrintPaper.Y);
                                }
                            }
                            else
                            {
                                if (m_printableSize.Width < 190)
                                {
                                    using (Image barcode = SetShortBarcodeImage(m[2].ToString(), TYPE.CODE39))
                                        graphics.DrawImage(barcode, 0, m_PrintPaper.Y);
                                }
                                else
                                {
                                    using (Image barcode = SetBarcodeImage(m[2].ToString(), TYPE.CODE39))
                                        graphics.DrawImage(barcode, 15, m_PrintPaper.Y);
                                }
                            }

                            // The paper height grows by 70 while the cursor moves 83.
                            if (_al.IndexOf(m) < _al.Count)
                            {
                                m_PrintPaper.Y += 83;
                                m_PrintPaper.Height += 70;
                            }

                            continue;

                        case "FONT":
                            // SetFont also sets the row step m_PrinterPointY and the box padding
                            // m_PrinterFontWidth used by later rows.
                            m_PrintFont = SetFont(m[1].ToString());
                            continue;

                        case "COLOR":
                            m_PrintFontColor = SetFontColor(m[1].ToString());
                            continue;

                        case "PAPER":
                            m_PrintPaper = SetPaper(m[1].ToString());
                            continue;

                        case "FORMAT":
                            // Replaces the shared format with a new object, dropping flags set
                            // earlier by MEMO or STORENAME rows.
                            m_PrintFormat = SetFormat(m[1].ToString());
                            continue;

                        case "BOX":
                            if (m[1].ToString().ToUpper() == "START")
                            {
                                SizeF paddingElementSize =
                                    graphics.MeasureString("A", m_PrintFont, m_PrintPaper.Width);
                                int paddingLeft =
                                    (int)Math.Ceiling((paddingElementSize.Width * float.Parse(m[2].ToString())));

                                // Opens a box at the cursor, indented by element 2 times the width
                                // of an "A" and reaching to the paper width; its height is set by
                                // the matching BOX row that is not START.
                                rectangle = Rectangle.Empty;
                                rectangle.X = m_PrintPaper.X + paddingLeft;
                                rectangle.Y = m_PrintPaper.Y;
                                rectangle.Width = m_PrintPaper.Width - rectangle.X;
                            }
                            else
                            {
                                // Any BOX value other than START closes the open box; with none
                                // open the row is ignored.
                                if (rectangle.IsEmpty)
                                    continue;

                                // Worked: a box opened at Y 100 and closed with the cursor at 160
                                // and m_PrinterPointY 2 is 62 tall, and the cursor moves to 164.
                                rectangle.Height = m_PrintPaper.Y - rectangle.Y + m_PrinterPointY;

                                graphics.DrawRectangle(Pens.Black, rectangle);
                                m_PrintPaper.Y = rectangle.Height + m_PrinterPointY + rectangle.Y;
                                m_PrintPaper.Height += rectangle.Height;
                                rectangle = Rectangle.Empty;
                            }

                            continue;

                        case "VERTICALLINE":
                            if (m[1].ToString().ToUpper() == "START")
                            {
                                // A second START while a line is open is ignored, so lines do not
                                // nest.
                                if (!lineRectangle.IsEmpty)
                                    continue;

                                int paddingLeft = 0;
                                int paddingTop = 0;
                                // START options are "topFactor,leftFactor" in "A" sizes; the line
                                // is a 1-pixel-wide rectangle from that padded point down to the
                                // closing row.
                                string[] options = m[2].ToString().Split(',');
                                SizeF paddingElementSize =
                                    graphics.MeasureString("A", m_PrintFont, m_PrintPaper.Width);
                                paddingTop =
                                    (int)Math.Ceiling((paddingElementSize.Height * float.Parse(options[0])));
                                paddingLeft =
                                    (int)Math.Ceiling((paddingElementSize.Width * float.Parse(options[1])));

                                lineRectangle = Rectangle.Empty;
                                lineRectangle.X = m_PrintPaper.X + paddingLeft;
                                lineRectangle.Y = m_PrintPaper.Y + paddingTop;
                                lineRectangle.Width = 1;
                            }
                            else
                            {
                                if (lineRectangle.IsEmpty)
                                    continue;

                                int paddingTop = 0;
                                string[] options = m[2].ToString().Split(',');
                                paddingTop =
                                    (int)Math.Ceiling((graphics.MeasureString("A", m_PrintFont, m_PrintPaper.Width)
                                                           .Height * float.Parse(options[0])));

                                // Worked: started with the cursor at 40 and top padding 5 (line Y
                                // 45), closed at cursor 100 with padding 5, the line is 60 tall
                                // and the cursor ends at 100 + m_PrinterPointY.
                                lineRectangle.Height = m_PrintPaper.Y - lineRectangle.Y + paddingTop;

                                graphics.DrawRectangle(Pens.Black, lineRectangle);
                                m_PrintPaper.Y = lineRectangle.Height + m_PrinterPointY + lineRectangle.Y -
                                                 paddingTop;
                                m_PrintPaper.Height += lineRectangle.Height - paddingTop;
                                lineRectangle = Rectangle.Empty;
                            }

                            continue;

                        case "FIJI_INVOICE":
                            // Element 1 is a serialised fiscal invoice, the form that
                            // GetContentSeriallized produces; its journal text is printed with the
                            // QR code or URL placed before its final non-empty line.
                            var invoice = JsonConvert.DeserializeObject<FiscalInvoice>(m[1].ToString());
                            string text = "";
                            Bitmap qrCode = null;

                            // Right side maker exists at the end of the receipt
                            var rightLastLine = invoice.Journal.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                                .Last();

                            // Don't print out QR code when email printing
                            if (!EmailSend)
                                qrCode = this.GetQR(invoice.VerificationUrl);

                            if (qrCode != null || EmailSend)
                            {
                                // Replace removes every occurrence of that final line's text from
                                // the journal, not only the last one, before trimming.
                                text = invoice.Journal.Replace(rightLastLine, "").Trim();
                            }
                            else
                            {
                                text = invoice.Journal;
                            }


                            // The journal wraps to the paper width and the cursor moves by its
                            // measured height; the shared step is skipped.
                            graphics.DrawString(text, m_PrintFont, m_PrintFontColor, m_PrintPaper);
                            SizeF textSize = graphics.MeasureString(text, m_PrintFont, m_PrintPaper.Width);
                            m_PrintPaper.Y += clsUtil.str2int32(textSize.Height.ToString());
                            m_PrintPaper.Height += clsUtil.str2int32(textSize.Height.ToString());

                            if (qrCode != null || EmailSend)
                            {
                                if (qrCode != null)
                                {
                                    // Print Out QR Code
                                    var xSize = m_PrintPaper.Width - (int)(m_PrintDoc?.DefaultPageSettings.PrintableArea.X ?? 0);
                                    // Centred on the paper width less the printer's hard left
                                    // margin from PrintableArea, 0 without a print document.
                                    graphics.DrawImage(qrCode, (xSize / 2) - qrCode.Width / 2, m_PrintPaper.Y);
                                    m_PrintPaper.Y += qrCode.Height + 3;
                                    m_PrintPaper.Height += qrCode.Height + 3;
                                    qrCode.Dispose();
                                }

                                if (EmailSend)
                                {
                                    // Print Out Verification URL
                                    text = invoice.VerificationUrl;

                                    graphics.DrawString(text, m_PrintFont, m_PrintFontColor, m_PrintPaper);
                                    textSize = graphics.MeasureString(text, m_PrintFont, m_PrintPaper.Width);
                                    m_PrintPaper.Y += clsUtil.str2int32(textSize.Height.ToString());
                                    m_PrintPaper.Height += clsUtil.str2int32(textSize.Height.ToString());
                                }

                                // The final line goes last, padded by a line break before and
                                // after.
                                text = string.Concat("\r\n", rightLastLine, "\r\n");

                                // Right side code Out
                                graphics.DrawString(text, m_PrintFont, m_PrintFontColor, m_PrintPaper);
                                textSize = graphics.MeasureString(text, m_PrintFont, m_PrintPaper.Width);
                                m_PrintPaper.Y += clsUtil.str2int32(textSize.Height.ToString());
                                m_PrintPaper.Height += clsUtil.str2int32(textSize.Height.ToString());
                            }

                            continue;

                        default:
                            continue;
                    }

                    // The shared step for STR rows that broke out of the inner branches: 13 plus
                    // m_PrinterPointY, with the paper height grown by 13.
                    if (_al.IndexOf(m) < _al.Count)
                    {
                        if (m[1].ToString().ToUpper() != "LINECONTINUOUS")
                        {
                            m_PrintPaper.Y += 13 + m_PrinterPointY;
                            m_PrintPaper.Height += 13;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Drawing stops at the failing row; the flag keeps PrintingSuccess from being
                // raised for this copy.
                clsUtil.writeerrlog("DrawBitmapOfReceipt exception:" + ex.ToString(), true);
                DrawBitmapOfReceiptError = true;
                ErrorOccuredWhilePrinting?.Invoke(ex);
            }
        }

        /// <summary>
        /// A column value equal to this marker gets width 0 and is not drawn.
        /// </summary>
        private const string DRAW_STRING_COLUMN_NULL = "%#%NULL%#%";

        /// <summary>
        /// Page limit in cursor coordinates; null means no limit. SetPageBreaker sets it and
        /// nothing here clears it, so it applies to later prints and bitmaps too.
        /// </summary>
        private int? y_pageBreaker = null;
        private bool shouldContinueInAnotherPage = false;
        /// <summary>
        /// Index in the page's header-plus-rows list of the first row that did not fit. The next
        /// page compares its own list's indexes with it, so rows line up when every page's header
        /// has the same length.
        /// </summary>
        private int? lastElementInPreviousPage = null;

        private int HandleHeaderAndPageCountLogic(Graphics graphics, List<object[]> data, List<object[]> headersData, object[] content, int i)
        {
            // Header rows are always drawn; other rows before the resume index were printed on an
            // earlier page. List.Contains compares arrays by reference here.
            if (!(headersData?.Contains(content) ?? false) && lastElementInPreviousPage.HasValue && i < lastElementInPreviousPage.Value)
            {
                return -1;
            }

            // Checks that one line of the current font still fits before any handler runs.
            if (!CanContinueOnTheSamePage(graphics, data, content, (int)Math.Ceiling(graphics.MeasureString("A", m_PrintFont, m_PrintPaper.Width).Height)))
            {
                return -2;
            }

            return 0;
        }

        /// <summary>
        /// With no page limit every row fits. Otherwise a row of the given height fits when it ends
        /// above the limit: with the limit at 1000, Y at 990 and height 14 only 10 pixels remain,
        /// so the row waits for the next page.
        /// </summary>
        private bool CanContinueOnTheSamePage(Graphics graphics, List<object[]> data, object[] content, int height)
        {
            if (y_pageBreaker != null)
            {
                var remainingHeight = y_pageBreaker - m_PrintPaper.Y;
                if (remainingHeight < height || m_PrintPaper.Y >= y_pageBreaker)
                {
                    lastElementInPreviousPage = data.IndexOf(content);
                    // Another page is requested only when an STR row remains from this index on;
                    // if only images, barcodes or other rows remain, the job ends and they are not
                    // printed.
                    shouldContinueInAnotherPage = data.Skip(lastElementInPreviousPage.Value).Any(x => x[0].ToString() == "STR");
                    // An ON_NEXT_PAGE_DELEGATE row's function is called with the current page
                    // number, and the rows it returns are drawn at the cursor on this page, with
                    // no space check.
                    var onNewPageDelegate = (data.FirstOrDefault(x => x[0].ToString() == "ON_NEXT_PAGE_DELEGATE")?[1] as Func<int, List<object[]>>)?.Invoke(pageCount);

                    if (onNewPageDelegate != null)
                    {
                        foreach (var oldHeaderItem in onNewPageDelegate)
                        {
                            DrawAlignDouble(oldHeaderItem, data, graphics, false, false);
                        }
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only when the map is null. Scans _al from the skip index up to the next
        /// RESET_ALIGNCOLUMNS_CACHE row and keeps, for each column, the widest measured SharedAuto
        /// width among ALIGNCOLUMNS and ALIGNCOLUMNSREVR rows.
        /// </summary>
        private void SetSharedAutoSizeCache(List<object[]> _al, Graphics graphics, ref Dictionary<int, int> maxAutoSharedWidth, int? maxAutoSharedWidthSkip)
        {
            if (maxAutoSharedWidth == null)
            {
                maxAutoSharedWidth = new Dictionary<int, int>();
                foreach (object[] m in _al.Skip(maxAutoSharedWidthSkip.HasValue ? maxAutoSharedWidthSkip.Value : 0)
                    .TakeWhile(m => m[1]?.ToString().ToUpper() != "RESET_ALIGNCOLUMNS_CACHE")
                    .Where(m => m[1]?.ToString().ToUpper() == "ALIGNCOLUMNSREVR" ||
                                m[1]?.ToString().ToUpper() == "ALIGNCOLUMNS"))
                {
                    string[] resultStr = m[2].ToString().Split('|');
                    string[] resultStrColumnValues = m[3].ToString().Split('|');
                    for (int i1 = 0; i1 < resultStr.Length; i1++)
                    {
                        // A null map makes GetColumnWidthDescriptor measure the value instead of
                        // reading the cache.
                        var columnWidthDescriptor = GetColumnWidthDescriptor(i1, resultStr[i1],
                            ref resultStrColumnValues, graphics, null);
                        // Worked: if column 0 is shared and holds "Tea" at 25 pixels in one row
                        // and "Coffee" at 48 in another, the map keeps 48, and both rows draw
                        // column 0 at 48.
                        if (columnWidthDescriptor.Item1 == "SharedAuto")
                        {
                            if (maxAutoSharedWidth.ContainsKey(i1))
                            {
                                if (clsUtil.str2int32(columnWidthDescriptor.Item2) > maxAutoSharedWidth[i1])
                                {
                                    maxAutoSharedWidth[i1] = clsUtil.str2int32(columnWidthDescriptor.Item2);
                                }
                            }
                            else
                            {
                                maxAutoSharedWidth.Add(i1, clsUtil.str2int32(columnWidthDescriptor.Item2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element 2 holds the text split by '|' and element 3 line settings, so a row needs at
        /// least four elements. REVR draws white on a black band. With
        /// moveToNewPageIfNoAvailableSpace false, the two-part layout skips the page check, as for
        /// rows drawn from ON_NEXT_PAGE_DELEGATE.
        /// </summary>
        private bool DrawAlignDouble(object[] content, List<object[]> data, Graphics graphics, bool REVR, bool moveToNewPageIfNoAvailableSpace = true)
        {
            var result = content[2].ToString().Split('|');
            string lineSettings = content[3].ToString();
            var currentPrintFontColor =
                REVR ? new SolidBrush(Color.White) : m_PrintFontColor;
            if (result.Length == 2)
            {
                // The right part is measured with one extra "A" so the left part's box leaves a
                // letter of gap before it.
                SizeF amountSize = graphics.MeasureString(result[1] + "A", m_PrintFont, m_PrintPaper.Width);
                SizeF SizeComp = graphics.MeasureString(result[0], m_PrintFont,
                    m_PrintPaper.Width - (int)amountSize.Width);
                // Three extra pixels per block keep wrapped left text from touching the next row.
                SizeComp = new SizeF(SizeComp.Width, SizeComp.Height + 3);

                Rectangle rect = new Rectangle(m_PrintPaper.X, m_PrintPaper.Y,
                    m_PrintPaper.Width - (int)amountSize.Width, (int)SizeComp.Height);

                if (moveToNewPageIfNoAvailableSpace && !CanContinueOnTheSamePage(graphics, data, content, rect.Height))
                {
                    return false;
                }

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;

                if (REVR)
                {
                    graphics.FillRectangle(Brushes.Black,
                        new RectangleF(m_PrintPaper.X, rect.Y, m_PrintPaper.Width, rect.Height));
                }

                graphics.DrawString(result[0], m_PrintFont, currentPrintFontColor, rect);

                // A VALFONT_ setting switches m_PrintFont for the right part and later rows. It
                // goes through GetFont, so m_PrinterPointY and m_PrinterFontWidth keep their
                // values.
                if (lineSettings.StartsWith("VALFONT_"))
                {
                    string valfont = lineSettings.Split('_')[1];
                    m_PrintFont = GetFont(valfont);
                }

                format.Alignment = StringAlignment.Far;
                graphics.DrawString(result[1], m_PrintFont, currentPrintFontColor, m_PrintPaper, format);

                // Extra steps equal the rounded ratio of the left block to one right-part line
                // minus one: a left block of 31 against 14 rounds to 2 and adds one step of 13 +
                // m_PrinterPointY.
                for (int k = 1; k < Math.Round(SizeComp.Height / amountSize.Height); k++)
                {
                    m_PrintPaper.Y += 13 + m_PrinterPointY;
                    m_PrintPaper.Height += 13;
                }
            }
            else if (result.Length == 3)
            {
                // Three parts: the first is drawn at the left edge, the middle wraps in a box that
                // ends before the right part, and the right part is aligned to the far edge.
                SizeF amountSize = graphics.MeasureString(result.Last() + "A", m_PrintFont, m_PrintPaper.Width);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;

                if (REVR)
                {
                    graphics.FillRectangle(Brushes.Black,
                        new RectangleF(m_PrintPaper.X, m_PrintPaper.Y, m_PrintPaper.Width, amountSize.Height));
                }

                int left = 0;
                int height = 0;
                for (int i1 = 0; i1 < result.Length; i1++)
                {
                    if (i1 == result.Length - 2)
                    {
                        Rectangle rect1 = new Rectangle(left, m_PrintPaper.Y,  m_PrintPaper.Width - left - (int)amountSize.Width,
                            m_PrintPaper.Height);
                        graphics.DrawString(result[i1], m_PrintFont, currentPrintFontColor, rect1);
                        height = (int)graphics.MeasureString(result[i1], m_PrintFont, rect1.Width).Height;

                    }
                    else if (i1 == result.Length - 1)
                    {
                        if (lineSettings.StartsWith("VALFONT_"))
                        {
                            string valfont = lineSettings.Split('_')[1];
                            m_PrintFont = GetFont(valfont);
                        }

                        format.Alignment = StringAlignment.Far;
                        graphics.DrawString(result[i1], m_PrintFont, currentPrintFontColor, m_PrintPaper, format);
                    }
                    else
                    {
                        graphics.DrawString(result[i1], m_PrintFont, currentPrintFontColor, m_PrintPaper.X + left,
                            m_PrintPaper.Y);
                        // Measured with trailing spaces so spaces ending the first part push the
                        // middle part right.
                        left += (int)graphics.MeasureString(result[i1], m_PrintFont, m_PrintPaper.Width,
                            new StringFormat(StringFormatFlags.MeasureTrailingSpaces)).Width;
                    }
                }

                // Sets the move to the middle part's height minus 13 so the caller's shared step
                // of 13 + m_PrinterPointY brings the net move to that height plus m_PrinterPointY.
                m_PrintPaper.Y += height + m_PrinterPointY - (13 + m_PrinterPointY);
            }
            else
            {
                // Any other number of parts draws element 2 whole with m_PrintFormat.
                if (REVR)
                {
                    graphics.FillRectangle(Brushes.Black, m_PrintPaper.X, m_PrintPaper.Y,
                        TextRenderer.MeasureText(content[2].ToString(), m_PrintFont).Width +
                        m_PrinterFontWidth, TextRenderer.MeasureText(content[2].ToString(), m_PrintFont).Height);
                }

                graphics.DrawString(content[2].ToString(), m_PrintFont, currentPrintFontColor, m_PrintPaper,
                    m_PrintFormat);
            }

            return true;
        }

        /// <summary>
        /// Draws one row of columns whose '|'-separated definitions in element 2 set width and
        /// alignment and whose values in element 3 are the texts. Star columns share what fixed
        /// columns leave, each column wraps in its own box, and the cursor moves by the tallest
        /// one.
        /// </summary>
        private bool DrawAlignColumns(object[] content, List<object[]> data, Graphics graphics, bool REVR, Dictionary<int, int> maxAutoSharedWidth)
        {
            var resultStr = content[2].ToString().Split('|');
            var resultStrColumnValues = content[3].ToString().Split('|');

            int availableWidthForColumn = m_PrintPaper.Width;
            var currentPrintFontColor =
                REVR ? new SolidBrush(Color.White) : m_PrintFontColor;

            List<Tuple<string, string>> columnWidthDescriptors = new List<Tuple<string, string>>();
            for (int i1 = 0; i1 < resultStr.Length; i1++)
            {
                var columnWidthDescriptor = GetColumnWidthDescriptor(i1, resultStr[i1],
                    ref resultStrColumnValues, graphics, maxAutoSharedWidth);
                columnWidthDescriptors.Add(new Tuple<string, string>(columnWidthDescriptor.Item1,
                    columnWidthDescriptor.Item2));
            }

            // Definitions and values must have the same count; a mismatch throws and
            // DrawBitmapOfReceipt's catch stops the receipt.
            if (resultStrColumnValues.Length != resultStr.Length)
            {
                throw new Exception("columnsValues.Length must equal columnsDefinition.Length");
            }


            List<Rectangle> rectangles = new List<Rectangle>();
            for (int i1 = 0; i1 < columnWidthDescriptors.Count; i1++)
            {
                var columnWidthDescriptor = columnWidthDescriptors[i1].Item1;
                var columnWidthDescriptorValue = columnWidthDescriptors[i1].Item2;
                int width = 0;
                int height = 0;

                if (columnWidthDescriptor == "Star")
                {
                    var toSplit = clsUtil.str2int32(columnWidthDescriptorValue);
                    int starsTotal = columnWidthDescriptors.Where(x => x.Item1 == "Star")
                        .Sum(x => clsUtil.str2int32(x.Item2));
                    var fixedTotal = columnWidthDescriptors.Where(x => x.Item1 != "Star").Select(x => clsUtil.str2int32(x.Item2)).Sum();
                    // Worked: on 283-wide paper "N40|N*2|F*1" gives 40 fixed, then floor(2/3 ×
                    // 243) = 162 and floor(1/3 × 243) = 81.
                    width = (int)Math.Floor(((double)toSplit) / starsTotal * (availableWidthForColumn - fixedTotal));
                }
                else
                {
                    width = clsUtil.str2int32(columnWidthDescriptorValue);
                }

                height = (int)Math.Ceiling(
                    graphics.MeasureString(resultStrColumnValues[i1], m_PrintFont, width).Height);
                // X positions are running sums of the earlier widths starting at 0, not at
                // m_PrintPaper.X.
                rectangles.Add(
                    new Rectangle(rectangles.DefaultIfEmpty().Select(x => x.Width).Sum(),
                        m_PrintPaper.Y, width, height));
            }

            //just for safety
            int diff = availableWidthForColumn - rectangles.Sum(x => x.Width);
            // Rounding down can leave pixels over; they go to the last column. On 284-wide paper
            // the same definitions give 40 + 162 + 81 = 283, so the last column gets one more
            // pixel.
            if (diff > 0)
            {
                var last = rectangles[rectangles.Count - 1];
                rectangles[rectangles.Count - 1] = new Rectangle(last.X, last.Y, last.Width + diff, last.Height);
            }

            // The tallest wrapped column must fit under the page limit, or the page ends before
            // this row.
            if (!CanContinueOnTheSamePage(graphics, data, content,
                    rectangles.DefaultIfEmpty().Select(x => x.Height).Max()))
            {
                return false;
            }

            int maxHeight = rectangles.Max(x => x.Height);

            if (REVR)
            {
                graphics.FillRectangle(Brushes.Black, m_PrintPaper.X, m_PrintPaper.Y,
                    availableWidthForColumn, maxHeight);
            }

            for (int columnIndex = 0; columnIndex < resultStrColumnValues.Length; columnIndex++)
            {
                if (resultStrColumnValues[columnIndex] == DRAW_STRING_COLUMN_NULL)
                    continue;
                StringFormat format = new StringFormat();
                // The alignment letter is the second character for S definitions and the first
                // otherwise: N is near, C centre, anything else far, so "SN" is near and "E10" is
                // far.
                string align = resultStr[columnIndex].StartsWith("S")
                    ? resultStr[columnIndex][1].ToString()
                    : resultStr[columnIndex][0].ToString();

                if (align == "N")
                {
                    format.Alignment = StringAlignment.Near;
                }
                else if (align == "C")
                {
                    format.Alignment = StringAlignment.Center;
                }
                else
                {
                    format.Alignment = StringAlignment.Far;
                }

                graphics.DrawString(resultStrColumnValues[columnIndex], m_PrintFont, currentPrintFontColor,
                    rectangles[columnIndex], format);
            }

            // The caller skips the shared step, so the row takes exactly its tallest column.
            m_PrintPaper.Y += maxHeight;
            m_PrintPaper.Height += maxHeight;

            return true;
        }

        /// <summary>
        /// Returns the width type and width as text. '*' is checked first, so "S*1" is a Star
        /// column. E means fixed empty pixels, S shared auto, any other definition longer than one
        /// character fixed pixels, and a single letter auto.
        /// </summary>
        private Tuple<string, string> GetColumnWidthDescriptor(int i, string definition, ref string[] columnsValues,
            Graphics graphics, Dictionary<int, int> maxAutoSharedWidth)
        {
            string widthType = null;

            if (definition.IndexOf('*') > -1)
            {
                widthType = "Star";
            }
            else if (definition.StartsWith("E"))
            {
                widthType = "EmptyPixel";
            }
            else if (definition.StartsWith("S"))
            {
                widthType = "SharedAuto";
            }
            else if (definition.Length > 1)
            {
                widthType = "Pixel";
            }
            else
            {
                widthType = "Auto";
            }

            // The NULL marker gives 0; Star keeps the weight after '*'; fixed types take the
            // digits after the first letter ("E10" gives 10); SharedAuto reads the cache when one
            // is passed; otherwise an empty value gives 0 and text is measured and rounded up.
            string widthString = columnsValues[i] == DRAW_STRING_COLUMN_NULL ? "0" :
                widthType == "Star" ? definition.Substring(definition.IndexOf('*') + 1) :
                widthType == "Pixel" || widthType == "EmptyPixel" ? definition.Substring(1) :
                widthType == "SharedAuto" && maxAutoSharedWidth != null ? maxAutoSharedWidth[i].ToString() :
                string.IsNullOrEmpty(columnsValues[i]) ? "0" :
                ((int)Math.Ceiling(graphics.MeasureString(columnsValues[i], m_PrintFont).Width)).ToString();

            return new Tuple<string, string>(widthType, widthString);
        }

        /// <summary>
        /// The limit is compared with m_PrintPaper.Y, so it is in the drawing surface's coordinates
        /// and stays set for later jobs on this instance.
        /// </summary>
        public void SetPageBreaker(int y)
        {
            y_pageBreaker = y;
        }

        /// <summary>
        /// Chooses by the printer's default orientation; without a print document the portrait
        /// value is used.
        /// </summary>
        public void SetPageBreaker(int yProtrit, int yLandscape)
        {
            if (m_PrintDoc?.DefaultPageSettings.Landscape ?? false)
            {
                y_pageBreaker = yLandscape;
            }
            else
            {
                y_pageBreaker = yProtrit;
            }
        }

        // Print Bitmap
        public Bitmap PrintRec(List<object[]> _al)
        {
            // Draws at 203 by 150 dpi on a bitmap twice as wide and three times as tall as the
            // paper, then AutoCrop trims the white margins. The paper is put back afterwards.
            Rectangle oldPaper = m_PrintPaper;
            // Resets paging so a BEGIN_HEADER function sees page 1 and no earlier resume index
            // skips rows; SetCalc is not applied here.
            pageCount = 1;
            lastElementInPreviousPage = null;
            try
            {
                // Worked: the default 283 by 12897 paper gives a 566 by 38691 canvas.
                m_PrintPaper.Width = m_PrintPaper.Width * 2;
                m_PrintPaper.Height = m_PrintPaper.Height * 3;

                using (Bitmap PrintBitmap = new Bitmap(m_PrintPaper.Width, m_PrintPaper.Height, PixelFormat.Format32bppArgb))
                {
                    PrintBitmap.SetResolution(203, 150);

                    using (Graphics PrintGraphics = Graphics.FromImage(PrintBitmap))
                    {
                        PrintGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                        PrintGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                        PrintGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        PrintGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        PrintGraphics.TextContrast = 12;


                        PrintGraphics.Clear(Color.White);
                        // The drawing sizes were already doubled and tripled, so the rescale below
                        // keeps the same pixel size.
                        DrawBitmapOfReceipt(_al, PrintGraphics);


                        // AutoCrop may return the scaled copy itself; a second Dispose of it does
                        // nothing.
                        using (Bitmap scaled = new Bitmap(PrintBitmap, new Size(m_PrintPaper.Width, m_PrintPaper.Height)))
                        using (Image cropped = AutoCrop(scaled))
                            return new Bitmap(cropped);
                    }
                }
            }
            finally
            {
                m_PrintPaper = oldPaper;
            }
        }

        /// <summary>
        /// Copies the pixels as 24-bit data into three arrays of one byte per pixel. That format
        /// stores blue, green, red in memory, so the first array receives the blue byte; AutoCrop
        /// tests all three against one threshold, so the order does not change its result.
        /// </summary>
        public static byte[][] GetRGB(Bitmap bmp)
        {
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly,
                PixelFormat.Format24bppRgb);
            IntPtr ptr = bd.Scan0;
            int bytes = (bmp.Width * bmp.Height);
            int rgbLen = (bd.Stride * bmp.Height);
            // Rows are padded to Stride bytes: a 10-pixel row uses 30 bytes, and with a stride of
            // 32 there are 2 padding bytes.
            int padding = bd.Stride - (bmp.Width * 3);
            int index = 0, line = 1;
            byte[] r = new byte[bytes];
            byte[] g = new byte[bytes];
            byte[] b = new byte[bytes];
            byte[] rgbValues = new byte[rgbLen];
            Marshal.Copy(ptr, rgbValues, 0, rgbLen);

            for (int i = 0; i < rgbLen - 3; i += 3)
            {
                // At the end of each row's pixel bytes the index jumps over the padding, from 30
                // to 32 in the example above.
                if (i == bd.Stride * line - padding)
                {
                    i += padding;
                    line++;
                }

                r[index] = rgbValues[i];
                g[index] = rgbValues[i + 1];
                b[index] = rgbValues[i + 2];
                index++;
            }

            bmp.UnlockBits(bd);
            return new byte[][] { r, g, b };
        }

        /// <summary>
        /// Crops near-white margins from the bitmap; when no band with positive height is found it
        /// returns the bitmap passed in, not a copy.
        /// </summary>
        public static Image AutoCrop(Bitmap bmp)
        {
            byte[][] rgb = GetRGB(bmp);
            int lastRow = bmp.Height - 1;
            int bottom = lastRow;
            int temp_count = 0;
            int width = bmp.Width;
            int top = 0;
            int left = bmp.Width;
            int right = 0;
            int thresh_hold = 95; // 밝기 (밝기 큰글씨는 눈에 잘 안보이니까 조금 흐리게 처리, 작은글씨는 조금 더 진하게 처리 하면 될 듯 함..)
            bool bottom_found = false;
            for (int i = 0; i < rgb[0].Length; i++)
            {
                int x = i % width;
                int y = i / width; // 0부터 시작함.
                // 255 × 95 / 100 in integer arithmetic is 242: a pixel with all three bytes at 242
                // or more is margin, so 245,245,245 is margin and 240,240,240 is ink.
                int max = 255 * thresh_hold / 100;

                if (rgb[0][i] >= max && rgb[1][i] >= max && rgb[2][i] >= max) // 여백인 공간
                {
                    temp_count++;
                    // Right grows to the x where a run of margin starts after ink, or to the last
                    // column when ink reaches it.
                    right = x > right && temp_count == 1 ? x : right;
                }
                else
                {
                    // Left shrinks to the x where ink follows margin in the same row, or to 0 when
                    // ink sits in the first column.
                    left = (x < left && temp_count >= 1) ? x : left;
                    right = x == width - 1 && temp_count == 0 ? width - 1 : right;
                    temp_count = 0;
                }

                // The whole row is margin once the run of margin pixels equals the width.
                if (temp_count == width)
                {
                    // Top follows blank rows only while each is within 2 rows of the previous top,
                    // so it stops at the blank band above the first ink.
                    top = y - top < 3 ? y : top;
                    // Bottom moves to a blank row that directly follows a row with ink and lies
                    // more than one row below top.
                    bottom = (bottom_found && x == width - 1 && y > top + 1) ? y : bottom;
                }

                left = (x == 0 && temp_count == 0) ? 0 : left;
                // When the last row holds ink and the row before it did too, bottom is set past
                // the last row so the ink is kept.
                bottom = (y == lastRow && x == width - 1 && temp_count != width) &&
                         bottom_found ? lastRow + 1 : bottom;


                if (x == width - 1)
                {
                    // Records whether the row just finished held ink, for the bottom test on the
                    // next row.
                    bottom_found = temp_count < width;
                    temp_count = 0;
                }
            }

            // No right edge found means the full width; no left edge found means column 0.
            right = right == 0 ? width : right;
            left = left == width ? 0 : left;
            return ((bottom - top) > 0)
                ? bmp.Clone(new Rectangle(left, top, right - left + 1, (bottom - top)), bmp.PixelFormat)
                : (Image)bmp;
        }

        #region Unhandled
        /// <summary>
        /// Set Barcode Image
        /// </summary>
        /// <param name="_strBarcode">Barcode String</param>
        /// <param name="_codetype">Barcode Type</param>
        /// <returns>Barcode Image</returns>
        private Image SetBarcodeImage(string _strBarcode, TYPE _codetype)
        {
            // Encodes with a printed label on a 250 by 50 image using barcode_width, after
            // dropping the first 2 characters of the value, so the value needs at least 2
            // characters.
            Barcode BarcodeImg = new Barcode();
            BarcodeImg.IncludeLabel = true;
            BarcodeImg.Alignment = AlignmentPositions.CENTER;
            BarcodeImg.Width = barcode_width;
            BarcodeImg.Height = 50;
            BarcodeImg.RotateFlipType = RotateFlipType.RotateNoneFlipNone;
            BarcodeImg.BackColor = Color.White;
            BarcodeImg.ForeColor = Color.Black;

            return BarcodeImg.Encode(_codetype, _strBarcode.Substring(2), BarcodeImg.Width, BarcodeImg.Height);
        }

        public int barcode_width = 250;

        private Image SetShortBarcodeImage(string _strBarcode, TYPE _codetype)
        {
            // Same as SetBarcodeImage but 200 wide, using shortbarcode_width, and the first 8
            // characters are dropped, so the value needs at least 8.
            Barcode BarcodeImg = new Barcode();
            BarcodeImg.IncludeLabel = true;
            BarcodeImg.Alignment = AlignmentPositions.CENTER;
            BarcodeImg.Width = shortbarcode_width;
            BarcodeImg.Height = 50;
            BarcodeImg.RotateFlipType = RotateFlipType.RotateNoneFlipNone;
            BarcodeImg.BackColor = Color.White;
            BarcodeImg.ForeColor = Color.Black;

            return BarcodeImg.Encode(_codetype, _strBarcode.Substring(8), BarcodeImg.Width, BarcodeImg.Height);
        }

        public int shortbarcode_width = 200;
        #endregion

        #region 프린터 설정 공통 함수
        /// <summary>
        /// String Format
        /// </summary>
        /// <param name="_strFormat">Format String</param>
        private StringFormat SetFormat(string _strFormat)
        {
            // Unknown names return a new default StringFormat; RIGHTTOLEFT sets only the direction
            // flag and keeps the default alignment.
            StringFormat ReturnFormat = new StringFormat();

            switch (_strFormat.ToUpper())
            {
                case "CENTER":
                    ReturnFormat.Alignment = StringAlignment.Center;
                    break;
                case "NEAR":
                    ReturnFormat.Alignment = StringAlignment.Near;
                    break;
                case "FAR":
                    ReturnFormat.Alignment = StringAlignment.Far;
                    break;
                case "RIGHTTOLEFT":
                    ReturnFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
                    break;
            }

            return ReturnFormat;
        }

        /// <summary>
        /// Set Paper Size
        /// </summary>
        /// <param name="_strPaper">Paper Size String</param>
        /// <returns>Paper Size</returns>
        private Rectangle SetPaper(string _strPaper)
        {
            Rectangle retvRectangle = new Rectangle();

            return retvRectangle;
        }

        /// <summary>
        /// Set Font Color
        /// </summary>
        /// <param name="_strColor">Font Color String</param>
        /// <returns>Font Color</returns>
        private SolidBrush SetFontColor(string _strColor)
        {
            // RED gives red, and every other name, unknown ones included, gives black.
            SolidBrush retvBrush = new SolidBrush(Color.Black);

            switch (_strColor.ToUpper())
            {
                case "RED":
                    retvBrush = new SolidBrush(Color.Red);
                    break;
                case "BLACK":
                default:
                    retvBrush = new SolidBrush(Color.Black);
                    break;
            }

            return retvBrush;
        }

        /// <summary>
        /// The box opened by BOX START, or Empty when none is open; it stays open across rows and
        /// pages until a closing BOX row.
        /// </summary>
        Rectangle rectangle = Rectangle.Empty;
        /// <summary>
        /// The vertical line opened by VERTICALLINE START, or Empty when none is open.
        /// </summary>
        Rectangle lineRectangle = Rectangle.Empty;

        /// <summary>
        /// Set Font
        /// </summary>
        /// <param name="_strFont">Font String</param>
        /// <returns>Font</returns>
        private Font SetFont(string _strFont)
        {
            // On paper narrower than 190 this sets addFontSize to -1 for good, so every later font
            // is one point smaller, even after setFontSize.
            if (m_printableSize.Width < 190)
            {
                addFontSize = -1;
            }

            // Levels 1 to 5 give a base step of 1, 2, 3, 5 and 7 (9 for BOLD5) plus addFontSize,
            // and box padding widths of 1, 7, 13, 19 and 25. Worked: FONT3 with addFontSize 2
            // gives a step of 5, padding 13 and a 14-point font.
            switch (_strFont.ToUpper())
            {
                case "FONT1":
                    m_PrinterPointY = 1 + (int)addFontSize;
                    m_PrinterFontWidth = 1;
                    break;
                case "FONT2":
                    m_PrinterPointY = 2 + (int)addFontSize;
                    m_PrinterFontWidth = 7;
                    break;
                case "FONT3":
                    m_PrinterPointY = 3 + (int)addFontSize;
                    m_PrinterFontWidth = 13;
                    break;
                case "FONT4":
                    m_PrinterPointY = 5 + (int)addFontSize;
                    m_PrinterFontWidth = 19;
                    break;
                case "FONT5":
                    m_PrinterPointY = 7 + (int)addFontSize;
                    m_PrinterFontWidth = 25;
                    break;
                case "BOLD1":
                    m_PrinterPointY = 1 + (int)addFontSize;
                    m_PrinterFontWidth = 1;
                    break;
                case "BOLD2":
                    m_PrinterPointY = 2 + (int)addFontSize;
                    m_PrinterFontWidth = 7;
                    break;
                case "BOLD3":
                    m_PrinterPointY = 3 + (int)addFontSize;
                    m_PrinterFontWidth = 13;
                    break;
                case "BOLD4":
                    m_PrinterPointY = 5 + (int)addFontSize;
                    m_PrinterFontWidth = 19;
                    break;
                case "BOLD5":
                    m_PrinterPointY = 9 + (int)addFontSize;
                    m_PrinterFontWidth = 25;
                    break;
                case "ITALIC1":
                    m_PrinterPointY = 1 + (int)addFontSize;
                    m_PrinterFontWidth = 1;
                    break;
                case "ITALIC2":
                    m_PrinterPointY = 2 + (int)addFontSize;
                    m_PrinterFontWidth = 7;
                    break;
                case "ITALIC3":
                    m_PrinterPointY = 3 + (int)addFontSize;
                    m_PrinterFontWidth = 13;
                    break;
                case "ITALIC4":
                    m_PrinterPointY = 5 + (int)addFontSize;
                    m_PrinterFontWidth = 19;
                    break;
                case "ITALIC5":
                    m_PrinterPointY = 7 + (int)addFontSize;
                    m_PrinterFontWidth = 25;
                    break;
                case "UNDERLINE1":
                    m_PrinterPointY = 1 + (int)addFontSize;
                    m_PrinterFontWidth = 1;
                    break;
                case "UNDERLINE2":
                case "UNDERLINE2_BOLD":
                    m_PrinterPointY = 2 + (int)addFontSize;
                    m_PrinterFontWidth = 7;
                    break;
                case "UNDERLINE3":
                    m_PrinterPointY = 3 + (int)addFontSize;
                    m_PrinterFontWidth = 13;
                    break;
                case "UNDERLINE4":
                    m_PrinterPointY = 5 + (int)addFontSize;
                    m_PrinterFontWidth = 19;
                    break;
                case "UNDERLINE5":
                    m_PrinterPointY = 7 + (int)addFontSize;
                    m_PrinterFontWidth = 25;
                    break;
                case "STRIKEOUT1":
                    m_PrinterPointY = 1 + (int)addFontSize;
                    m_PrinterFontWidth = 1;
                    break;
                case "STRIKEOUT2":
                    m_PrinterPointY = 2 + (int)addFontSize;
                    m_PrinterFontWidth = 7;
                    break;
                case "STRIKEOUT3":
                    m_PrinterPointY = 3 + (int)addFontSize;
                    m_PrinterFontWidth = 13;
                    break;
                case "STRIKEOUT4":
                    m_PrinterPointY = 5 + (int)addFontSize;
                    m_PrinterFontWidth = 19;
                    break;
                case "STRIKEOUT5":
                    m_PrinterPointY = 7 + (int)addFontSize;
                    m_PrinterFontWidth = 25;
                    break;
                // Names without a case here, such as FJIJ or UNDERLINE1_BOLD, get step 1 and width
                // 1 without addFontSize, while GetFont still returns their own font.
                default:
                    m_PrinterPointY = 1;
                    m_PrinterFontWidth = 1;
                    break;
            }

            return GetFont(_strFont);
        }

        public Font GetFont(string str)
        {
            // Levels 1 to 5 map to 8, 10, 12, 14 and 16 points plus addFontSize, in regular, bold,
            // italic, underline, underline with bold, or strikeout.
            switch (str.ToUpper())
            {
                case "FONT1":
                    return new Font("System", 8 + addFontSize, FontStyle.Regular);
                case "FONT2":
                    return new Font("System", 10 + addFontSize, FontStyle.Regular);
                case "FONT3":
                    return new Font("System", 12 + addFontSize, FontStyle.Regular);
                case "FONT4":
                    return new Font("System", 14 + addFontSize, FontStyle.Regular);
                case "FONT5":
                    return new Font("System", 16 + addFontSize, FontStyle.Regular);
                // Fixed Consolas at 8.86 points, ignoring addFontSize.
                case "FJIJ":
                    return new Font("Consolas", 8.86f, FontStyle.Regular);
                case "BOLD1":
                    return new Font("System", 8 + addFontSize, FontStyle.Bold);
                case "BOLD2":
                    return new Font("System", 10 + addFontSize, FontStyle.Bold);
                case "BOLD3":
                    return new Font("System", 12 + addFontSize, FontStyle.Bold);
                case "BOLD4":
                    return new Font("System", 14 + addFontSize, FontStyle.Bold);
                case "BOLD5":
                    return new Font("System", 16 + addFontSize, FontStyle.Bold);
                case "ITALIC1":
                    return new Font("System", 8 + addFontSize, FontStyle.Italic);
                case "ITALIC2":
                    return new Font("System", 10 + addFontSize, FontStyle.Italic);
                case "ITALIC3":
                    return new Font("System", 12 + addFontSize, FontStyle.Italic);
                case "ITALIC4":
                    return new Font("System", 14 + addFontSize, FontStyle.Italic);
                case "ITALIC5":
                    return new Font("System", 16 + addFontSize, FontStyle.Italic);
                case "UNDERLINE1":
                    return new Font("System", 8 + addFontSize, FontStyle.Underline);
                case "UNDERLINE1_BOLD":
                    return new Font("System", 8 + addFontSize, FontStyle.Bold | FontStyle.Underline);
                case "UNDERLINE2":
                    return new Font("System", 10 + addFontSize, FontStyle.Underline);
                case "UNDERLINE2_BOLD":
                    return new Font("System", 10 + addFontSize, FontStyle.Bold | FontStyle.Underline);
                case "UNDERLINE3":
                    return new Font("System", 12 + addFontSize, FontStyle.Underline);
                case "UNDERLINE3_BOLD":
                    return new Font("System", 12 + addFontSize, FontStyle.Bold | FontStyle.Underline);
                case "UNDERLINE4":
                    return new Font("System", 14 + addFontSize, FontStyle.Underline);
                case "UNDERLINE4_BOLD":
                    return new Font("System", 14 + addFontSize, FontStyle.Bold | FontStyle.Underline);
                case "UNDERLINE5":
                    return new Font("System", 16 + addFontSize, FontStyle.Underline);
                case "UNDERLINE5_BOLD":
                    return new Font("System", 16 + addFontSize, FontStyle.Bold | FontStyle.Underline);
                case "STRIKEOUT1":
                    return new Font("System", 8 + addFontSize, FontStyle.Strikeout);
                case "STRIKEOUT2":
                    return new Font("System", 10 + addFontSize, FontStyle.Strikeout);
                case "STRIKEOUT3":
                    return new Font("System", 12 + addFontSize, FontStyle.Strikeout);
                case "STRIKEOUT4":
                    return new Font("System", 14 + addFontSize, FontStyle.Strikeout);
                case "STRIKEOUT5":
                    return new Font("System", 16 + addFontSize, FontStyle.Strikeout);
                // Unknown names get 8-point regular without addFontSize.
                default:
                    return new Font("System", 8, FontStyle.Regular);
            }
        }
        #endregion

        /// <summary>
        /// Builds one receipt row: operation, layout or value, content, then extra settings.
        /// Overloads with fewer arguments pad with empty strings to four elements, so handlers can
        /// read elements 2 and 3 safely.
        /// </summary>
        public static string[] GetContent(string _strType, string _strValue, string _Content, string additional)
        {
            return new string[] { _strType, _strValue, _Content, additional };
        }

        public static string[] GetContent(string _strType, string _strValue, string _Content, string additional,
            string additional2)
        {
            return new string[] { _strType, _strValue, _Content, additional, additional2 };
        }

        public static string[] GetContent(string _strType, string _strValue)
        {
            return new string[] { _strType, _strValue, "", "" };
        }

        public static object[] GetContent(object _strType, object _strValue)
        {
            return new object[] { _strType, _strValue, "", "" };
        }

        public static string[] GetContentSeriallized(string _strType, object value)
        {
            // Returns only two elements, the operation and the JSON in element 1, which is where
            // FIJI_INVOICE reads it.
            return new string[] { _strType, JsonConvert.SerializeObject(value) };
        }

        public static string[] GetContent(string _strType, string _strValue, string _Content)
        {
            return new string[] { _strType, _strValue, _Content, "" };
        }

        public Font GetPrinterFont()
        {
            return m_PrintFont;
        }

        public int GetPrinterMaxWidth()
        {
            // Returns the current paper width, which SetCalc narrows only during PrintData, so
            // outside a print this is the width before that adjustment.
            return m_PrintPaper.Width;
        }

        public void Dispose()
        {
            // Releases the print document when there is one; a later PrintData would use the
            // disposed document.
            if (m_PrintDoc != null)
            {
                m_PrintDoc.Dispose();
            }
        }

        public Bitmap GetImageFromBase64(string base64)
        {
            Bitmap bitmap;
            // The image reads from its stream for as long as it lives, so the stream stays open.
            MemoryStream mem = new MemoryStream(Convert.FromBase64String(base64));
            // Invalid base64 makes Convert.FromBase64String throw a FormatException.
            bitmap = (Bitmap)Image.FromStream(mem);
            return bitmap;
        }

        public Bitmap GetQR(string code)
        {
            using (var qrGenerator = new QRCodeGenerator())
            {
                // Error correction level Q, with the two UTF-8 options off; GetGraphic(2) draws
                // each module as 2 by 2 pixels.
                using (var qrCodeData = qrGenerator.CreateQrCode(code, QRCodeGenerator.ECCLevel.Q, false, false))
                using (var qrCode = new QRCode(qrCodeData))
                    return qrCode.GetGraphic(2);
            }
        }
    }
}

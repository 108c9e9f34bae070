using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace PrintXP.POSPrinter
{
    /// <summary>
    /// This class provides methods for printing a file to a printer.  It handles both
    /// text and graphics printing.
    /// </summary>
    public class RawPrinterHelper
    {
        #region Interop calls for printing

        // Structure and API declarions:
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }

        #region OpenPrinter
        /// <summary>
        /// The OpenPrinter function retrieves a handle identifying the printer driver object. If the function fails, the return value is zero.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd162751(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="szPrinter">Points to a null-terminated string that specifies the printer name. If this parameter is NULL, the function opens the printer connected to the local print server.</param>
        /// <param name="hPrinter">Receives the handle to the opened printer object.</param>
        /// <param name="pd">Points to a PRINTER_DEFAULTS structure that specifies the default data type, the access rights, and the initial property settings for the printer object. This parameter can be NULL. If it is NULL, the printer is opened with the default data type, use access rights, and no property settings.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);
        #endregion

        /// <summary>
        /// The ClosePrinter function closes the specified printer object.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd162839(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object to be closed.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// The StartDocPrinter function notifies the print spooler that a document is to be spooled for printing.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd162806(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object. The OpenPrinter function retrieves this handle.</param>
        /// <param name="level">Specifies the version of the structure passed in the pDocInfo parameter.</param>
        /// <param name="di">Pointer to a DOCINFO, DOC_INFO_1, or DOC_INFO_2 structure, depending on the value of the Level parameter. For more information, see the Remarks section.</param>
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);
        /// <summary>
        /// The EndDocPrinter function ends a print job for the specified printer.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd162803(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object. This handle is retrieved by calling the OpenPrinter function.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        /// <summary>
        /// The StartPagePrinter function notifies the print spooler that the printer is starting a new page.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd145203(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object. This handle is retrieved by calling the OpenPrinter function.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);
        /// <summary>
        /// The EndPagePrinter function notifies the print spooler that the application is ending a page.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd145210(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object. This handle is retrieved by calling the OpenPrinter function.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// The WritePrinter function sends data directly to a printer.
        /// <para>https://msdn.microsoft.com/en-us/library/windows/desktop/dd145308(v=vs.85).aspx</para>
        /// </summary>
        /// <param name="hPrinter">Handle to the printer object. This handle is retrieved by calling the OpenPrinter.</param>
        /// <param name="pBytes">Pointer to the buffer containing the data to be written to the printer.</param>
        /// <param name="dwCount">Specifies the number of bytes to write to the printer.</param>
        /// <param name="dwWritten">Pointer to a variable that receives the number of bytes actually written to the printer.</param>
        /// <returns><c>true</c> if the function succeeds, <c>false</c> otherwise.</returns>
        [DllImport("winspool.Drv", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);
        #endregion

        #region Methods

        // SendBytesToPrinter()
        // When the function is given a printer name and an unmanaged array
        // of bytes, the function sends those bytes to the print queue.
        // Returns true on success, false on failure.
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount, string docName)
        {

            Int32 dwError = 0, dwWritten = 0;
            IntPtr hPrinter = new IntPtr(0);
            DOCINFOA di = new DOCINFOA();
            // Success requires the open, StartDoc, StartPage and WritePrinter steps to all
            // succeed. Every step that was started is ended, in reverse order, even if the write
            // fails.
            bool bSuccess = false; // Assume failure unless you specifically succeed.

            if (docName == null || docName.Trim().Length == 0)
            {
                di.pDocName = "Raw Print Document";
            }
            else
            {
                di.pDocName = docName;
            }
            // The RAW data type passes the bytes to the printer unchanged, with no driver
            // rendering. ESC/POS and ZPL rely on this.
            di.pDataType = "RAW";


            // Open the printer.
            if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                // Start a document.
                if (StartDocPrinter(hPrinter, 1, di))
                {
                    // Start a page.
                    if (StartPagePrinter(hPrinter))
                    {
                        // Write your bytes.
                        bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }

            // If you did not succeed, GetLastError may give more information
            // about why not.
            if (!bSuccess)
            {
                dwError = Marshal.GetLastWin32Error();
            }
            return bSuccess;
        }


        // SendFileToPrinter()
        // When the function is given a file name and a printer name,
        // the function reads the contents of the file and sends the
        // contents to the printer.

        // Presumes that the file contains printer-ready data.

        // Shows how to use the SendBytesToPrinter function.
        // Returns true on success, false on failure.
        public static bool SendFileToPrinter(string szPrinterName, string szFileName, string docName)
        {
            // Open the file; it is closed again however the send ends.
            using (FileStream fs = new FileStream(szFileName, FileMode.Open))
            // Create a BinaryReader on the file.
            using (BinaryReader br = new BinaryReader(fs))
            {
                // Dim an array of bytes big enough to hold the file's contents.
                Byte[] bytes = new Byte[fs.Length];
                bool success = false;
                // Your unmanaged pointer.
                IntPtr pUnmanagedBytes = new IntPtr(0);
                // Convert.ToInt32 throws OverflowException for files of 2 GB or more.
                int nLength = Convert.ToInt32(fs.Length);
                // Read the contents of the file into the array.
                bytes = br.ReadBytes(nLength);
                // Allocate some unmanaged memory for those bytes.
                pUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
                try
                {
                    // Copy the managed byte array into the unmanaged array.
                    Marshal.Copy(bytes, 0, pUnmanagedBytes, nLength);
                    // Send the unmanaged bytes to the printer.
                    success = SendBytesToPrinter(szPrinterName, pUnmanagedBytes, nLength, docName);
                }
                finally
                {
                    // Free the unmanaged memory that you allocated earlier.
                    Marshal.FreeCoTaskMem(pUnmanagedBytes);
                }

                return success;
            }
        }

        // When the function is given a string and a printer name,
        // the function sends the string to the printer as raw bytes.
        public static bool SendStringToPrinter(string szPrinterName, string szString, string docName)
        {

            IntPtr pBytes;
            // The spooler gets as many bytes as the ANSI conversion below gives the string.
            Int32 dwCount = System.Text.Encoding.Default.GetByteCount(szString);
            // Assume that the printer is expecting ANSI text, and then convert
            // the string to ANSI text.
            pBytes = Marshal.StringToCoTaskMemAnsi(szString);
            // Send the converted ANSI string to the printer.
            bool success = SendBytesToPrinter(szPrinterName, pBytes, dwCount, docName);
            Marshal.FreeCoTaskMem(pBytes);
            return success;
        }
        #endregion

        #region convert
        public static Bitmap ConvertTextToBitmap(ref int width, ref int height, ref string str, ref Color textColor, ref Brush recColor, ref string fontName)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Font f = new Font(fontName, 11, FontStyle.Regular, GraphicsUnit.Pixel))
                using (SolidBrush textBrush = new SolidBrush(textColor))
                {
                    g.FillRectangle(Brushes.Transparent, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    g.FillRectangle(recColor, 0, 0, width, height);
                    g.DrawString(str, f, textBrush, 2, 3);
                }
                // The bitmap is written next to the executable, named after the text itself.
                // Characters that are invalid in file names make Save throw.
                bitmap.Save(Application.StartupPath + "\\" + str + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);

                return bitmap;
            }
        }

        #endregion
    }
}

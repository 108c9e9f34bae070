using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace PrintXP.Tests
{
    /// <summary>
    /// The CUPS receipt queue that check.sh adds: cups-pdf leaves each job as a PDF under ~/PDF.
    /// </summary>
    internal sealed class CupsPdf
    {
        public const string Queue = "PrintXP-PDF";
        private static readonly string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        private readonly DateTime since = DateTime.Now.AddSeconds(-1);

        /// <summary>
        /// The pages' text of the next PDF the queue leaves, in job order, one string a page;
        /// with "-bbox", one string of every word and its place on the page.
        /// </summary>
        public string[] NextPages(string layout = "-layout")
        {
            for (int i = 0; i < 300; i++)
            {
                string pdf = Directory.Exists(folder)
                    ? Directory.GetFiles(folder, "job_*.pdf").Where(f => File.GetLastWriteTime(f) >= since)
                        .OrderBy(f => int.Parse(Regex.Match(Path.GetFileName(f), @"\d+").Value)).FirstOrDefault()
                    : null;
                if (pdf != null)
                {
                    // Done once cups-pdf has stopped writing it.
                    for (long size = -1; size != new FileInfo(pdf).Length; Thread.Sleep(300))
                        size = new FileInfo(pdf).Length;
                    var text = Process.Start(new ProcessStartInfo("pdftotext", layout + " \"" + pdf + "\" -")
                        { UseShellExecute = false, RedirectStandardOutput = true });
                    string pages = text.StandardOutput.ReadToEnd();
                    text.WaitForExit();
                    File.Delete(pdf);
                    return pages.TrimEnd('\f').Split('\f');
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No PDF from " + Queue);
        }
    }
}

using System;
using System.IO;
using System.Linq;

namespace PrintXP.Tests
{
    /// <summary>
    /// A queue of the winspool stand-in in a new spool folder, which WINSPOOL_DIR points at.
    /// </summary>
    internal sealed class SpoolQueue
    {
        public readonly string Name = "Receipt";
        private readonly string folder;

        public SpoolQueue()
        {
            string spool = Path.Combine(Path.GetTempPath(), "spool-" + Guid.NewGuid().ToString("N"));
            folder = Directory.CreateDirectory(Path.Combine(spool, Name)).FullName;
            Environment.SetEnvironmentVariable("WINSPOOL_DIR", spool);
        }

        /// <summary>
        /// The bytes of each document the queue received, in order.
        /// </summary>
        public byte[][] Jobs()
        {
            return Directory.GetFiles(folder, "*.prn")
                .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)))
                .Select(File.ReadAllBytes).ToArray();
        }
    }
}

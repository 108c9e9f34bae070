using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
namespace CALDEFEN
{
	/// <summary>
	/// Sends a buffer to a port or shared printer by copying a temp file onto the device name.
	/// </summary>
	public class PrintTool
	{
		[DllImport("inpout32.dll", EntryPoint = "Inp32")]
		private static extern int ReadPort(int address);

		public int SendToPrint(string printer, string buffer)
		{
			// The temp file sits in the current directory under a fixed name, so two calls at the
			// same time overwrite each other's data.
			string tmpfilename = Path.Combine(Directory.GetCurrentDirectory().Trim(), "prttmp.dat");
			FileStream fs = File.Create(tmpfilename);
			fs.Write(Encoding.Default.GetBytes(buffer), 0, Encoding.Default.GetBytes(buffer).Length);
			fs.Flush();
			fs.Close();
			if (printer.StartsWith("LPT"))
			{
				int address = 0;
				if (printer == "LPT1")
				{
					address = 889;
				}
				else if (printer == "LPT2")
				{
					address = 633;
				}

				// The port is probed through inpout32 first. A reading of 127 skips the copy. An
				// unknown LPT name gets address 0 and is never written. Either returns -1.
				if (ReadPort(address) != 127 && address != 0)
				{
					File.Copy(tmpfilename, printer);
				}
				else
				{
					return -1;
				}
			}
			else
			{
				File.Copy(tmpfilename, printer);
			}
			// 0 once copied. A failed copy shows up as an exception from File.Copy.
			return 0;
		}
	}
}

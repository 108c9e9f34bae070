using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
namespace CALDEFEN
{
	/// <summary>
	/// Turns a bitmap file into a raster-image command string for a thermal printer.
	/// </summary>
	internal class clsSignPrint
	{
		/// <summary>
		/// Returns "" for a blank path or a zero-length file. Any exception is rethrown to the
		/// caller.
		/// </summary>
		public string SignPrint(string path)
		{
			string result;
			FileStream fstream = null;
			Bitmap myBitmap = null;
			try
			{
				byte[] warray = new byte[8];
				if (path.Trim() == "")
				{
					result = "";
				}
				else
				{
					// The file is opened twice. Bitmap is used only for width and height, and the
					// pixel bytes come straight from the file stream.
					myBitmap = new Bitmap(path);
					fstream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read);
					int Length = Convert.ToInt32(fstream.Length);
					if (Length == 0)
					{
						result = "";
					}
					else
					{
						warray[0] = 29;
						warray[1] = 118;
						warray[2] = 48;
						warray[3] = 0;
						// Width is in bytes, which is pixels / 8, split low byte then high byte.
						// Example: 384 px gives 48 bytes, so 48 and 0. Widths that are not a
						// multiple of 8 lose their last pixels.
						warray[4] = Convert.ToByte(myBitmap.Width / 8 & 255);
						warray[5] = Convert.ToByte((myBitmap.Width / 8 & -256) / 256);
						// Height is in rows, low byte then high. Example: 300 rows gives 44 and 1,
						// since 1*256+44 = 300.
						warray[6] = Convert.ToByte(myBitmap.Height & 255);
						warray[7] = Convert.ToByte((myBitmap.Height & -256) / 256);
						string tempstring = "";
						tempstring += Encoding.BigEndianUnicode.GetString(warray, 0, warray.Length);
						StringBuilder sb = new StringBuilder();
						// ISO-8859-1 turns each byte into the char of the same code, so the header
						// and the raster keep their bytes.
						Encoding raster = Encoding.GetEncoding(28591);
						sb.Append(raster.GetChars(warray, 0, warray.Length));
						string body = "";
						sb.Append(body);
						int span = myBitmap.Width / 8;
						int sy = myBitmap.Height;
						byte[] btempimagedata = new byte[span];
						char[] ctempimagedata = new char[span];
						// The rows are read from the end of the file backwards, because a
						// bottom-up bitmap stores its last row first. This assumes there is no
						// padding between rows.
						int startPos = Length - span;
						for (int i3 = 0; i3 < sy; i3++)
						{
							fstream.Seek((long)startPos, SeekOrigin.Begin);
							fstream.Read(btempimagedata, 0, btempimagedata.Length);
							startPos -= span;
							for (int i4 = 0; i4 < span; i4++)
							{
								// 255 - b inverts every byte, so set pixel bits come out as
								// printed dots.
								btempimagedata[i4] = Convert.ToByte(Math.Abs((int)(btempimagedata[i4] - 255)));
							}
							tempstring += Encoding.ASCII.GetString(btempimagedata, 0, btempimagedata.Length);
							sb.Append(raster.GetChars(btempimagedata, 0, btempimagedata.Length));
						}
						result = sb.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (fstream != null)
				{
					fstream.Close();
				}
				if (myBitmap != null)
				{
					myBitmap.Dispose();
				}
			}
			return result;
		}
	}
}

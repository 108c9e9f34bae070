/*
 * Turns an image file into a byte string for a printer: an 8-byte header of four fixed bytes, then
 * the row width in bytes and the height, each as low byte then high byte, followed by one row of
 * width/8 bytes for each pixel row. Rows are read from the end of the file backwards and inverted.
 * A blank path or an empty file gives an empty string.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
namespace CALDEFEN
{
	internal class clsSignPrint
	{
		public string SignPrint(string path)
		{
			string result;
			FileStream fstream = null;
			Bitmap myBitmap = null;
			try
			{
				byte[] header = new byte[8];
				if (path.Trim() == "")
				{
					result = "";
				}
				else
				{
					myBitmap = new Bitmap(path);
					fstream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read);
					int length = Convert.ToInt32(fstream.Length);
					if (length == 0)
					{
						result = "";
					}
					else
					{
						header[0] = 29;
						header[1] = 118;
						header[2] = 48;
						header[3] = 0;
						// Example: width 384 and height 300 give a span of 48, so header bytes 48,
						// 0, 44 and 1.
						header[4] = Convert.ToByte(myBitmap.Width / 8 & 255);
						header[5] = Convert.ToByte((myBitmap.Width / 8 & -256) / 256);
						header[6] = Convert.ToByte(myBitmap.Height & 255);
						header[7] = Convert.ToByte((myBitmap.Height & -256) / 256);
						StringBuilder sb = new StringBuilder();
						// ISO-8859-1 turns each byte into the char of the same code, so the header
						// and the raster keep their bytes.
						Encoding raster = Encoding.GetEncoding(28591);
						sb.Append(raster.GetChars(header, 0, header.Length));
						int span = myBitmap.Width / 8;
						int height = myBitmap.Height;
						byte[] rowBytes = new byte[span];
						int startPos = length - span;
						for (int row = 0; row < height; row++)
						{
							fstream.Seek(startPos, SeekOrigin.Begin);
							fstream.Read(rowBytes, 0, rowBytes.Length);
							startPos -= span;
							for (int column = 0; column < span; column++)
							{
								// The same as 255 minus the byte, so every bit is flipped.
								rowBytes[column] = Convert.ToByte(Math.Abs(rowBytes[column] - 255));
							}
							sb.Append(raster.GetChars(rowBytes, 0, rowBytes.Length));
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

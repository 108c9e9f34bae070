// Stand-in for the BarcodeLib library, which the registry does not serve: only the members that
// DocumentPrinter calls. The drawing is handed to ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE { CODE39 }

    public enum AlignmentPositions { CENTER }

    public class Barcode
    {
        public bool IncludeLabel { get; set; }
        public AlignmentPositions Alignment { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public RotateFlipType RotateFlipType { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;

        /// <summary>
        /// Draws data as a barcode of the given type, width by height pixels, centred, with the
        /// text under the bars when IncludeLabel is set.
        /// </summary>
        public Image Encode(TYPE type, string data, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_39,
                Options = new EncodingOptions { Width = width, Height = height, PureBarcode = !IncludeLabel },
                Renderer = new BitmapRenderer { Background = BackColor, Foreground = ForeColor }
            };
            Bitmap image = writer.Write(data);
            image.RotateFlip(RotateFlipType);
            return image;
        }
    }
}

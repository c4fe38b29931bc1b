// Stand-in for ZXing.Net.Mobile.Forms: an Image that shows a barcode of BarcodeValue in
// BarcodeFormat, encoded with the served ZXing.Net and drawn as a PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE, propertyChanged: Regenerate);
        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), null, propertyChanged: Regenerate);
        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), null, propertyChanged: Regenerate);

        public BarcodeFormat BarcodeFormat { get => (BarcodeFormat)GetValue(BarcodeFormatProperty); set => SetValue(BarcodeFormatProperty, value); }
        public string BarcodeValue { get => (string)GetValue(BarcodeValueProperty); set => SetValue(BarcodeValueProperty, value); }
        public EncodingOptions BarcodeOptions { get => (EncodingOptions)GetValue(BarcodeOptionsProperty); set => SetValue(BarcodeOptionsProperty, value); }

        /// <summary>The PNG of the current barcode, or null when there is no value.</summary>
        public byte[] Png { get; private set; }

        /// <summary>
        /// Runs on each change of any of the three properties, so the PNG is rebuilt as soon as one
        /// is set; the barcode is encoded and drawn here in managed code, where the real view
        /// leaves the drawing to its platform renderer.
        /// </summary>
        static void Regenerate(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (ZXingBarcodeImageView)bindable;
            if (string.IsNullOrEmpty(view.BarcodeValue))
            {
                view.Png = null;
                view.Source = null;
                return;
            }
            var options = view.BarcodeOptions ?? new EncodingOptions { Width = 300, Height = 300 };
            var matrix = new MultiFormatWriter().encode(view.BarcodeValue, view.BarcodeFormat, options.Width, options.Height, options.Hints);
            var png = ToPng(matrix);
            view.Png = png;
            view.Source = ImageSource.FromStream(() => new MemoryStream(png));
        }

        /// <summary>Writes the matrix as an 8-bit greyscale PNG (black modules on white).</summary>
        static byte[] ToPng(BitMatrix matrix)
        {
            int width = matrix.Width, height = matrix.Height;
            // Each row starts with one byte left at 0 (PNG filter None) before its pixels; for
            // width 3 the row stride is 4, so the pixel at x 1, y 2 lands at 2*4+1+1 = 10.
            var raw = new byte[height * (width + 1)];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    raw[y * (width + 1) + 1 + x] = matrix[x, y] ? (byte)0 : (byte)255;

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", Zlib(raw));
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Zlib(byte[] data)
        {
            var output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                deflate.Write(data, 0, data.Length);
            // Adler-32 of the uncompressed rows, written big-endian after the deflate data as zlib
            // requires.
            uint a = 1, b = 0;
            foreach (var value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            WriteInt(output, (int)((b << 16) | a));
            return output.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var typeBytes = type.Select(c => (byte)c).ToArray();
            WriteInt(stream, data.Length);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            WriteInt(stream, (int)Crc(typeBytes.Concat(data)));
        }

        static uint Crc(System.Collections.Generic.IEnumerable<byte> bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var value in bytes)
            {
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void WriteInt(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}

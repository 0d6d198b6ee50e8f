// Stand-in for SignaturePad.Forms' SignaturePadView: keeps the strokes drawn on it (given by its
// renderer through Strokes) and gives them as a PNG image cropped to the signature.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Only PNG is offered here; the library's SignatureImageFormat also has Jpeg.
    /// </summary>
    public enum SignatureImageFormat { Png }

    /// <summary>
    /// This view has no content of its own, unlike the library's pad, which also shows a caption, a
    /// signature line and a clear label.
    /// </summary>
    public class SignaturePadView : ContentView
    {
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(
            nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(
            nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);

        private List<Point[]> strokes = new List<Point[]>();

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => strokes;
            set => strokes = value?.Select(s => s.ToArray()).Where(s => s.Length > 0).ToList() ?? new List<Point[]>();
        }

        public bool IsBlank => strokes.Count == 0;

        /// <summary>
        /// Clearing only empties the stored strokes and raises no event, whereas the library's pad
        /// also raises its Cleared event.
        /// </summary>
        public void Clear() => strokes.Clear();

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            double r = Math.Max(StrokeWidth, 1) / 2;
            Point[] all = strokes.SelectMany(s => s).ToArray();
            double left = all.Min(p => p.X) - r, top = all.Min(p => p.Y) - r;
            int width = (int)Math.Ceiling(all.Max(p => p.X) + r - left) + 1;
            int height = (int)Math.Ceiling(all.Max(p => p.Y) + r - top) + 1;

            var rgba = new byte[width * height * 4];
            Color back = BackgroundColor.IsDefault ? Color.Transparent : BackgroundColor;
            for (int i = 0; i < width * height; i++)
                SetPixel(rgba, i, back);

            foreach (Point[] stroke in strokes)
            {
                for (int i = 0; i < stroke.Length; i++)
                {
                    Point from = stroke[Math.Max(i - 1, 0)], to = stroke[i];
                    int steps = (int)Math.Ceiling(from.Distance(to) * 2) + 1;
                    for (int s = 0; s <= steps; s++)
                    {
                        double x = from.X + (to.X - from.X) * s / steps - left;
                        double y = from.Y + (to.Y - from.Y) * s / steps - top;
                        for (int py = (int)Math.Max(0, y - r); py <= Math.Min(height - 1, y + r); py++)
                            for (int px = (int)Math.Max(0, x - r); px <= Math.Min(width - 1, x + r); px++)
                                if ((px - x) * (px - x) + (py - y) * (py - y) <= r * r)
                                    SetPixel(rgba, py * width + px, StrokeColor);
                    }
                }
            }

            return Task.FromResult<Stream>(new MemoryStream(EncodePng(width, height, rgba)));
        }

        private static void SetPixel(byte[] rgba, int index, Color color)
        {
            rgba[index * 4] = (byte)(color.R * 255);
            rgba[index * 4 + 1] = (byte)(color.G * 255);
            rgba[index * 4 + 2] = (byte)(color.B * 255);
            rgba[index * 4 + 3] = (byte)(color.A * 255);
        }

        private static byte[] EncodePng(int width, int height, byte[] rgba)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(rgba, y * width * 4, width * 4);
            }
            byte[] data = raw.ToArray();

            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (var deflate = new DeflateStream(zlib, CompressionLevel.Optimal, true))
                deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            WriteUInt(zlib, (b << 16) | a);

            var header = new MemoryStream();
            WriteUInt(header, (uint)width);
            WriteUInt(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", zlib.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            WriteUInt(png, (uint)data.Length);
            png.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte t in typed)
            {
                crc ^= t;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteUInt(png, ~crc);
        }

        private static void WriteUInt(Stream stream, uint value)
        {
            for (int shift = 24; shift >= 0; shift -= 8)
                stream.WriteByte((byte)(value >> shift));
        }
    }
}

// Stand-in for the Unity engine: Texture, Texture2D (pixels kept in memory, real PNG encoding), RenderTexture, Sprite.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal Color[] pixels; // row by row from the bottom left, as the engine reads them
        public int width { get; private set; }
        public int height { get; private set; }
        protected Texture(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        /// <summary>
        /// The depth argument is ignored and the texture holds colour pixels only. A Unity
        /// RenderTexture made with depth 16 or 24 also gets a depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { this.format = format; }

        /// <summary>Copies the source rectangle of RenderTexture.active to (destX, destY); the screen has no pixels here.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            if (src == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < src.width && sy < src.height && dx < width && dy < height && sx >= 0 && sy >= 0 && dx >= 0 && dy >= 0)
                        pixels[dy * width + dx] = src.pixels[sy * src.width + sx];
                }
        }

        /// <summary>Pixels are kept in memory only, so there is nothing to upload.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int ch = alpha ? 4 : 3, i = 0;
            var raw = new byte[(width * ch + 1) * height];
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[i++] = ToByte(c.r); raw[i++] = ToByte(c.g); raw[i++] = ToByte(c.b);
                    if (alpha) raw[i++] = ToByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var head = new byte[13];
            WriteBigEndian(head, 0, (uint)width); WriteBigEndian(head, 4, (uint)height);
            head[8] = 8; head[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", head);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float v) => (byte)Math.Clamp((int)MathF.Round(v * 255f), 0, 255);
        static void WriteBigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 12];
            WriteBigEndian(buf, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            WriteBigEndian(buf, data.Length + 8, ~crc);
            s.Write(buf, 0, buf.Length);
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// The texture, pivot and pixelsPerUnit arguments are dropped and only the rect is kept. A
        /// Unity sprite also keeps its texture, pivot and pixels per unit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { rect = rect };
    }
}

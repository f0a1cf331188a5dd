// Stand-in of the Unity engine: art and sound assets. Art is blank: a texture keeps its size, its bytes and the pixels drawn on it.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>The encoded image bytes last loaded, handed back by the Encode calls.</summary>
        internal byte[] data = new byte[0];
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Pixels drawn with SetPixel (row 0 at the bottom), or null when none were drawn.</summary>
        Color[] pixels;
        public bool LoadImage(byte[] bytes) { data = bytes ?? new byte[0]; pixels = null; return data.Length > 0; }
        public void Apply() { }
        public byte[] EncodeToJPG() { return data; }
        public byte[] EncodeToJPG(int quality) { return data; }
        /// <summary>A drawn texture is encoded as a real PNG; a loaded one hands back its bytes.</summary>
        public byte[] EncodeToPNG() { return pixels == null ? data : Png.Encode(width, height, pixels); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (pixels == null) pixels = new Color[width * height];
            pixels[y * width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (pixels == null || x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
            return pixels[y * width + x];
        }
    }

    /// <summary>The PNG format: 8-bit RGBA, rows top first, one zlib stream.</summary>
    static class Png
    {
        public static byte[] Encode(int width, int height, Color[] pixels)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
                }
            }
            var packed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(new System.Span<byte>(header, 4, 4), height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(System.IO.Stream png, string type, byte[] body)
        {
            var typed = new byte[4 + body.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            body.CopyTo(typed, 4);
            var number = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(number, body.Length);
            png.Write(number, 0, 4);
            png.Write(typed, 0, typed.Length);
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(number, Crc(typed));
            png.Write(number, 0, 4);
        }

        static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Font : Object { }
    public class Material : Object { }
}

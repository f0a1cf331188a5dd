// Stand-in of the app's servers: the picture of an image code, a grey-scale PNG of its digits.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Server.Api
{
    public static class Captcha
    {
        /// <summary>The digits 0-9, three by five cells each, rows top first.</summary>
        static readonly string[] Glyphs =
        {
            "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111",
        };

        const int Cell = 4;

        /// <summary>The code's digits in black on white, a four-pixel cell, a cell of margin.</summary>
        public static byte[] Draw(string code)
        {
            int width = (code.Length * 4 + 1) * Cell, height = 7 * Cell;
            var rows = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                rows.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    int cx = x / Cell - 1, cy = y / Cell - 1, digit = cx / 4, col = cx % 4;
                    bool ink = cx >= 0 && digit < code.Length && col < 3 && cy >= 0 && cy < 5 && Glyphs[code[digit] - '0'][cy * 3 + col] == '1';
                    rows.WriteByte(ink ? (byte)0 : (byte)255);
                }
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                rows.WriteTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 0, 0, 0, 0 });
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Length, type, data, and the CRC-32 of type and data, all big-endian.</summary>
        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type);
            System.Array.Resize(ref body, 4 + data.Length);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
                }
            }
            crc = ~crc;
            png.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
            png.Write(body);
            png.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }
}

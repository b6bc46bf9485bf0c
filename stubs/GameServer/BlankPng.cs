// Stands in for the game's server: the banner images it hosts are real PNG files of the seeded
// size, blank (transparent) since no art ships with the stand-in.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    /// <summary>Writes a transparent RGBA PNG of a given size.</summary>
    public static class BlankPng
    {
        private static uint[] s_crcTable;

        public static byte[] Encode(int p_width, int p_height)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var header = new MemoryStream();
            WriteBigEndian(header, (uint)p_width);
            WriteBigEndian(header, (uint)p_height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5); // 8 bits, RGBA, deflate, no filter, no interlace
            WriteChunk(png, "IHDR", header.ToArray());

            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + p_width * 4]; // filter byte 0, then zeroed pixels
                for (int y = 0; y < p_height; y++) zlib.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream p_stream, string p_type, byte[] p_data)
        {
            WriteBigEndian(p_stream, (uint)p_data.Length);
            byte[] type = Encoding.ASCII.GetBytes(p_type);
            p_stream.Write(type, 0, 4);
            p_stream.Write(p_data, 0, p_data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, type), p_data) ^ 0xFFFFFFFFu;
            WriteBigEndian(p_stream, crc);
        }

        private static void WriteBigEndian(Stream p_stream, uint p_value)
        {
            p_stream.WriteByte((byte)(p_value >> 24));
            p_stream.WriteByte((byte)(p_value >> 16));
            p_stream.WriteByte((byte)(p_value >> 8));
            p_stream.WriteByte((byte)p_value);
        }

        private static uint Crc(uint p_crc, byte[] p_bytes)
        {
            if (s_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            foreach (byte b in p_bytes) p_crc = s_crcTable[(p_crc ^ b) & 0xFF] ^ (p_crc >> 8);
            return p_crc;
        }
    }
}

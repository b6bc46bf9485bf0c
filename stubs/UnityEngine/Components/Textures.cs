// Stand-in for the Unity engine's Texture, Texture2D and ImageConversion (EncodeToPNG, LoadImage).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_width = 100;
        internal int m_height = 100;

        /// <summary>Blank art (a placeholder): 100 x 100 pixels.</summary>
        protected Texture() { }

        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        internal Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored here; Unity allocates mipmap levels for the texture
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = width;
            m_height = height;
            format = textureFormat;
        }

        /// <summary>
        /// Both Apply overloads do nothing here; Unity uploads the pixels changed on the CPU side
        /// to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>There is no screen to read: the pixels stay as they are.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        internal void SetSize(int p_width, int p_height, TextureFormat p_format)
        {
            m_width = p_width;
            m_height = p_height;
            format = p_format;
        }
    }

    public static class ImageConversion
    {
        private static readonly byte[] s_pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] s_crcTable;

        /// <summary>Takes the width and height from a PNG or JPEG header. Other data gives Unity's 8 x 8
        /// error texture and false.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }

        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            // Only the header's size and colour type are read here, and markNonReadable is
            // ignored; Unity decodes every pixel into the texture and, when that flag is set,
            // frees the readable copy.
            if (data != null && data.Length >= 24 && StartsWith(data, s_pngSignature) && Encoding.ASCII.GetString(data, 12, 4) == "IHDR")
            {
                int colorType = data.Length > 25 ? data[25] : 6;
                tex.SetSize(BigEndian(data, 16, 4), BigEndian(data, 20, 4), colorType == 2 ? TextureFormat.RGB24 : TextureFormat.RGBA32);
                return true;
            }
            if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 4 <= data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9)) { i += 2; continue; }
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame && i + 9 <= data.Length)
                    {
                        tex.SetSize(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2), TextureFormat.RGB24);
                        return true;
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            tex.SetSize(8, 8, TextureFormat.RGBA32);
            return false;
        }

        /// <summary>A real PNG of the texture's size (its pixels are blank: black, transparent when it has alpha).</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int width = Math.Max(1, tex.width), height = Math.Max(1, tex.height);
            bool rgb = tex.format == TextureFormat.RGB24 || tex.format == TextureFormat.RGB565;
            int rowBytes = 1 + width * (rgb ? 3 : 4);
            var png = new MemoryStream();
            png.Write(s_pngSignature, 0, s_pngSignature.Length);
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(rgb ? 2 : 6);
            WriteChunk(png, "IHDR", header);
            // Every row is zeros, a filter byte of none followed by blank pixels; Unity's
            // EncodeToPNG encodes the texture's own pixel colours.
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[rowBytes];
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream p_stream, string p_type, byte[] p_data)
        {
            var chunk = new byte[p_data.Length + 12];
            WriteBigEndian(chunk, 0, p_data.Length);
            Encoding.ASCII.GetBytes(p_type, 0, 4, chunk, 4);
            Buffer.BlockCopy(p_data, 0, chunk, 8, p_data.Length);
            WriteBigEndian(chunk, 8 + p_data.Length, (int)Crc32(chunk, 4, p_data.Length + 4));
            p_stream.Write(chunk, 0, chunk.Length);
        }

        private static uint Crc32(byte[] p_data, int p_offset, int p_count)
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
            uint crc = 0xFFFFFFFFu;
            for (int i = p_offset; i < p_offset + p_count; i++) crc = s_crcTable[(crc ^ p_data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        private static bool StartsWith(byte[] p_data, byte[] p_prefix)
        {
            for (int i = 0; i < p_prefix.Length; i++)
                if (p_data[i] != p_prefix[i]) return false;
            return true;
        }

        private static int BigEndian(byte[] p_data, int p_offset, int p_count)
        {
            int value = 0;
            for (int i = 0; i < p_count && p_offset + i < p_data.Length; i++) value = (value << 8) | p_data[p_offset + i];
            return value;
        }

        private static void WriteBigEndian(byte[] p_buffer, int p_offset, int p_value)
        {
            for (int i = 0; i < 4; i++) p_buffer[p_offset + i] = (byte)(p_value >> (24 - 8 * i));
        }
    }
}

// Stands in for the engine's textures and sprites: Texture, Texture2D (with a real PNG encoder), TextureFormat, RenderTexture, Sprite.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class RenderTexture : Texture { }

    public sealed class Texture2D : Texture
    {
        private readonly TextureFormat m_Format;
        private readonly Color32[] m_Pixels; // row by row from the bottom

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap argument is ignored and no mip levels exist, whereas Unity builds a mip chain
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            m_Format = format;
            m_Pixels = new Color32[width * height];
        }

        // Nothing is rendered headless, so the screen reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Only the rect's size is used: its x and y, which choose where Unity reads on the
            // screen, are ignored, since every pixel written is the same black.
            for (int y = 0; y < (int)source.height && destY + y < m_Height; y++)
                for (int x = 0; x < (int)source.width && destX + x < m_Width; x++)
                    m_Pixels[(destY + y) * m_Width + destX + x] = new Color32(0, 0, 0, 255);
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = m_Format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + m_Width * bpp]; // filter byte 0: none
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < m_Width; x++)
                    {
                        var c = m_Pixels[y * m_Width + x];
                        int i = 1 + x * bpp;
                        row[i] = c.r; row[i + 1] = c.g; row[i + 2] = c.b;
                        if (alpha) row[i + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, m_Width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), m_Height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            data.CopyTo(buf, 8);
            BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(8 + data.Length), Crc32(buf, 4, data.Length + 4));
            s.Write(buf, 0, buf.Length);
        }

        private static uint[] s_crcTable;

        private static uint Crc32(byte[] bytes, int start, int count)
        {
            if (s_crcTable == null)
            {
                s_crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    s_crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = s_crcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public sealed class Sprite : Object
    {
        private Rect m_Rect;

        public Rect rect { get { return m_Rect; } }

        /// <summary>
        /// Only the rect is kept, and the texture and pivot are dropped, whereas Unity's Sprite
        /// keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Rect = rect }; }
    }
}

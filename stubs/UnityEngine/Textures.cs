// Stand-in for the Unity engine (UnityEngine.dll): textures holding pixels (with a real PNG encoder) and materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        internal Texture()
        {
        }

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private readonly Color[] m_pixels;
        private readonly TextureFormat m_format;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.ARGB32, true, false)
        {
        }

        /// <summary>
        /// The mipmap and linear flags are ignored, and every format keeps a full Color per pixel
        /// with no mip levels, unlike Unity, which allocates storage in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_width = width;
            m_height = height;
            m_format = format;
            m_pixels = new Color[width * height];
        }

        public TextureFormat format
        {
            get { return m_format; }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(m_pixels, (y + row) * m_width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, m_pixels, (y + row) * m_width + x, blockWidth);
            }
        }

        /// <summary>
        /// Empty here because SetPixels already writes the array that GetPixels and EncodeToPNG
        /// read. In Unity, Apply uploads pending changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[(m_width * 4 + 1) * m_height];
            int pos = 0;
            for (int row = m_height - 1; row >= 0; row--)
            {
                raw[pos++] = 0;
                for (int x = 0; x < m_width; x++)
                {
                    Color32 c = m_pixels[row * m_width + x];
                    raw[pos++] = c.r;
                    raw[pos++] = c.g;
                    raw[pos++] = c.b;
                    raw[pos++] = c.a;
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)m_width);
            WriteBigEndian(header, 4, (uint)m_height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_width || y + blockHeight > m_height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + "," + blockWidth + "," + blockHeight + " in " + m_width + "x" + m_height + ")");
            }
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(buffer, 8 + data.Length, crc ^ 0xFFFFFFFF);
            stream.Write(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// Values set here are only stored and never reach a shader, unlike Unity, where SetFloat
    /// changes the shader property that rendering uses.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        internal Material()
        {
        }

        public void SetFloat(string propertyName, float value)
        {
            m_floats[propertyName] = value;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Texture and Texture2D (pixels held in memory; ReadPixels
// reads the blank screen, which is black; EncodeToPNG writes a real PNG) and TextureFormat.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // Row 0 is the bottom row, as in the engine.
        private readonly Color32[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        // Copies the screen area source to (destX, destY); nothing is drawn, so the screen is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = width;
            int h = height;
            int sw = (int)source.width;
            int sh = (int)source.height;
            for (int y = Math.Max(0, destY); y < Math.Min(h, destY + sh); y++)
            {
                for (int x = Math.Max(0, destX); x < Math.Min(w, destX + sw); x++)
                {
                    pixels[y * w + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        // Uploads to the graphics card in the engine; nothing to do here.
        public void Apply()
        {
        }

        // A PNG file: RGB, 8 bits per channel (the game's textures are RGB24).
        public byte[] EncodeToPNG()
        {
            int w = width;
            int h = height;
            int channels = 3;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * channels];
                // PNG rows run top to bottom; each starts with filter type 0 (none).
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = pixels[y * w + x];
                        int i = 1 + x * channels;
                        row[i] = c.r;
                        row[i + 1] = c.g;
                        row[i + 2] = c.b;
                    }
                    z.Write(row, 0, row.Length);
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)w);
            WriteBigEndian(header, 4, (uint)h);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteBigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] crcTable;

        // CRC-32 (polynomial 0xEDB88320) as PNG chunks use it; crc carries on from earlier bytes.
        private static uint Crc32(byte[] data, int offset, int count, uint crc)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }
}

// Stand-in for the Unity engine (no registry serves it): vectors, textures, text and web forms,
// with only what the game's scripts, the example and the tests call. There is no renderer: the
// screen is blank.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Text;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero { get { return new Vector2(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly byte[] pixels;

        /// <summary>
        /// The mipChain argument is ignored; no mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
            Array.Fill(pixels, (byte)205);
        }

        /// <summary>Copies the rectangle from the screen, which is blank (black) without a renderer.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + source.height && y < height; y++)
            {
                for (int x = destX; x < destX + source.width && x < width; x++)
                {
                    Array.Clear(pixels, (y * width + x) * 3, 3);
                }
            }
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the changed pixels to the GPU, while this stub
        /// keeps only the CPU copy.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                // PNG rows run top down; the texture's rows run bottom up.
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    zlib.Write(pixels, y * width * 3, width * 3);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            Crc32 crc = new Crc32();
            crc.Append(Encoding.ASCII.GetBytes(type));
            crc.Append(data);
            png.Write(Encoding.ASCII.GetBytes(type));
            png.Write(data);
            BinaryPrimitives.WriteUInt32BigEndian(number, crc.GetCurrentHashAsUInt32());
            png.Write(number);
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, byte[]> binaryData = new Dictionary<string, byte[]>();

        /// <summary>
        /// A repeated name keeps only its last value here, whereas Unity's form sends every field
        /// added.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        /// <summary>
        /// The file name is dropped; Unity sends it with the data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            binaryData[fieldName] = contents;
        }
    }
}

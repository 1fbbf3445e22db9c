// Stands for UnityEngine.Texture, Texture2D, Sprite, TextureFormat and Rect: pixels kept in memory, encoded by served packages.
using System;
using System.IO;
using BigGustave;
using StbImageWriteSharp;

namespace UnityEngine {
    public enum TextureFormat {
        RGB24 = 3
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        // Rows run bottom to top, as in Unity.
        private Color[] pixels;

        /// <summary>
        /// Format and mipChain are ignored in this stub, which keeps one Color per pixel and no
        /// mipmaps, unlike Unity, where the format sets how pixels are stored and mipChain adds
        /// mipmap levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // There is no renderer: the screen read is black.
        public void ReadPixels(Rect source, int destX, int destY) {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color(0, 0, 0, 1);
        }

        /// <summary>
        /// Empty in this stub, because the pixels live only in the managed array, unlike Unity,
        /// where Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() {
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors) {
            if (colors.Length != pixels.Length)
                throw new ArgumentException("Array size must be width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public byte[] EncodeToPNG() {
            var builder = PngBuilder.Create(width, height, false);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) {
                    Color c = pixels[(height - 1 - y) * width + x];
                    builder.SetPixel(Byte(c.r), Byte(c.g), Byte(c.b), x, y);
                }
            return builder.Save();
        }

        public byte[] EncodeToJPG() {
            var data = new byte[width * height * 3];
            for (int y = 0, i = 0; y < height; y++)
                for (int x = 0; x < width; x++) {
                    Color c = pixels[(height - 1 - y) * width + x];
                    data[i++] = Byte(c.r);
                    data[i++] = Byte(c.g);
                    data[i++] = Byte(c.b);
                }
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(data, width, height, ColorComponents.RedGreenBlue, stream, 75);
            return stream.ToArray();
        }

        private static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
    }

    public class Sprite : Object {
        public Texture2D texture { get; }

        public Sprite(Texture2D texture) {
            this.texture = texture;
        }
    }
}

// Stands in for the Unity build of ZXing.Net: its non-generic BarcodeWriter whose Write gives Color32[].
// The encoding is the ZXing.Net package's own; this only turns its BitMatrix into pixels.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }

        /// <summary>Dark modules black, light ones white, row by row, width * height pixels.</summary>
        private sealed class Color32Renderer : IBarcodeRenderer<Color32[]>
        {
            static readonly Color32 Dark = new Color32(0, 0, 0, 255);
            static readonly Color32 Light = new Color32(255, 255, 255, 255);

            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
            {
                return Render(matrix, format, content, null);
            }

            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                int width = matrix.Width;
                int height = matrix.Height;
                var pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        pixels[y * width + x] = matrix[x, y] ? Dark : Light;
                return pixels;
            }
        }
    }
}

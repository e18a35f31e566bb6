using UnityEngine;

/// <summary>
/// Shrinks pictures before they are shared or uploaded: the size that fits a box with the same
/// aspect, and a bilinear resample of a texture to a new size in place.
/// </summary>
public static class TextureScale
{
    /// <summary>
    /// Width and height of a width x height picture scaled to fit maxWidth x maxHeight, aspect
    /// kept; a picture that fits already keeps its size.
    /// </summary>
    public static int[] getPicWidthAndHeigth(float width, float height, float maxWidth, float maxHeight)
    {
        if (width <= 0f || height <= 0f)
            return new int[] { 0, 0 };
        float scale = Mathf.Min(1f, Mathf.Min(maxWidth / width, maxHeight / height));
        return new int[] { Mathf.Max(1, Mathf.RoundToInt(width * scale)), Mathf.Max(1, Mathf.RoundToInt(height * scale)) };
    }

    /// <summary>Resamples the texture to newWidth x newHeight, each pixel blended from its four nearest.</summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width;
        int height = tex.height;
        if (newWidth <= 0 || newHeight <= 0 || width <= 0 || height <= 0)
            return;

        Color32[] source = tex.GetPixels32();
        Color32[] result = new Color32[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1f) : 0f;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1f) : 0f;

        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            int y1 = Mathf.Min(y0 + 1, height - 1);
            float ty = fy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, width - 1);
                float tx = fx - x0;

                Color32 bottom = Color32.Lerp(source[y0 * width + x0], source[y0 * width + x1], tx);
                Color32 top = Color32.Lerp(source[y1 * width + x0], source[y1 * width + x1], tx);
                result[y * newWidth + x] = Color32.Lerp(bottom, top, ty);
            }
        }

        tex.Reinitialize(newWidth, newHeight);
        tex.SetPixels32(result);
        tex.Apply();
    }
}

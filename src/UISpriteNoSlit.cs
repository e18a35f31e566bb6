/*
 * Fills a sprite as one quad spanning its full atlas rectangle, computing the sprite's outer and
 * border-inset rectangles in texture coordinates before passing both to the inherited Fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpriteNoSlit : UISprite
{
    /// <summary>
    /// Fill the geometry interfaces.
    /// </summary>
    public override void OnFill(
        List<Vector3> verts,
        List<Vector2> uvs,
        List<Color> cols)
    {
        Texture tex = mainTexture;
        if (tex == null)
            return;

        // Looks the sprite up by name on first use, and draws nothing if the texture or the sprite
        // is missing.
        if (mSprite == null)
        {
            mSprite = atlas.GetSprite(spriteName);
        }

        if (mSprite == null)
            return;

        Rect outer = new Rect(
            x:mSprite.x,
            y:mSprite.y,
            width:mSprite.width,
            height:mSprite.height
        );
        // Inner rectangle is the outer one shrunk by the sprite's four border widths.
        Rect inner = new Rect(
            outer.x + mSprite.borderLeft,
            outer.y + mSprite.borderTop,
            outer.width - mSprite.borderLeft - mSprite.borderRight,
            outer.height - mSprite.borderBottom - mSprite.borderTop
        );

        outer = ConvertToTexCoords(outer, tex.width, tex.height);
        inner = ConvertToTexCoords(inner, tex.width, tex.height);

        // Records where this sprite's vertices begin so onPostFill receives only the ones just
        // added.
        int start = verts.Count;
        Fill(verts, uvs, cols, outer, inner);

        if (onPostFill != null)
            onPostFill(this, start, verts, uvs, cols);
    }

    /// <summary>
    /// Converts a pixel rectangle into 0 to 1 UVs with y flipped, then pulls each edge half a texel
    /// inward so sampling stays inside the sprite's own texels. Example: on a 256-wide texture,
    /// pixels 0 to 64 become about 0.00195 to 0.248. A zero size returns the rectangle unchanged.
    /// </summary>
    Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        Rect final = rect;

        if (width != 0f && height != 0f)
        {
            final.xMin = rect.xMin / width;
            final.xMax = rect.xMax / width;
            final.yMin = 1f - rect.yMax / height;
            final.yMax = 1f - rect.yMin / height;

            float mPointHalf_width = 0.5f / width;
            float mPointHalf_height = 0.5f / height;
            final.xMin += mPointHalf_width;
            final.xMax -= mPointHalf_width;
            final.yMin += mPointHalf_height;
            final.yMax -= mPointHalf_height;
        }

        return final;
    }
}

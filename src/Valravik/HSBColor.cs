using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// Colours given as hue, saturation and brightness (each 0..1).
    /// </summary>
    public struct HSBColor
    {
        public static Color ToColor(float h, float s, float b, float a = 1f)
        {
            if (s <= 0f)
                return new Color(b, b, b, a);
            float sector = Mathf.Repeat(h, 1f) * 6f;
            int i = Mathf.FloorToInt(sector);
            float f = sector - i;
            float p = b * (1f - s);
            float q = b * (1f - s * f);
            float t = b * (1f - s * (1f - f));
            switch (i)
            {
                case 0: return new Color(b, t, p, a);
                case 1: return new Color(q, b, p, a);
                case 2: return new Color(p, b, t, a);
                case 3: return new Color(p, q, b, a);
                case 4: return new Color(t, p, b, a);
                default: return new Color(b, p, q, a);
            }
        }
    }
}

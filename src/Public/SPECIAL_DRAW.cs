/*
 * Static helpers for placing NGUI sprites. They normalize and rotate 2D angles, cache one atlas
 * lookup, and read and write local position, size and z-rotation. They also resize sprites to
 * their atlas frame, fit a BoxCollider to a sprite and butt one sprite against another. Most
 * methods copy a transform vector into the shared VECTOR3, edit its components and assign it back,
 * because Vector3 is a struct. The int results are 0 on every path, including null input.
 */
using UnityEngine;

namespace Public
{
    public class SPECIAL_DRAW
    {
        static public float DISENABLE_ALPHA = 0.001f;
        static public float ENABLE_ALPHA = 1.0f;
        /// <summary>
        /// Shared scratch vector. No method relies on its value from an earlier call.
        /// </summary>
        static Vector3 VECTOR3;

        /// <summary>
        /// Wraps an angle in degrees into [0, 360) in place and returns it. For example, -30
        /// becomes 330 and 725 becomes 5.
        /// </summary>
        static public float FIX_RA(ref float ra)
        {
            while (ra < 0.0f)
                ra += 360.0f;
            while (ra >= 360.0f)
                ra -= 360.0f;
            return ra;
        }
        /// <summary>
        /// Rotates (x, y) counterclockwise about the origin by ra degrees, in place. Only the local
        /// copy of ra is normalized. For example, (1, 0) at 90 becomes about (0, 1).
        /// </summary>
        static public int ROT_2D(ref float x, ref float y, float ra)
        {
            while (ra < 0.0f) ra += 360.0f;
            while (ra >= 360.0f) ra -= 360.0f;

            float RA = (float)Mathf.PI * ra / 180;
            float NEW_X = Mathf.Cos(RA) * x - Mathf.Sin(RA) * y;
            float NEW_Y = Mathf.Sin(RA) * x + Mathf.Cos(RA) * y;

            x = NEW_X; y = NEW_Y;
            return 0;
        }

        static private string OLD_ATLAS_NAME = string.Empty;
        static private UIAtlas OLD_ATLAS_p;
        /// <summary>
        /// One-entry cache: a repeated name returns the stored atlas without a scan. A failed
        /// lookup stores the name with a null atlas, so repeating that name rescans every time.
        /// </summary>
        static public UIAtlas GET_ATLAS(string atlas_name)
        {
            if (atlas_name == OLD_ATLAS_NAME)
            if (OLD_ATLAS_p != null)
                return OLD_ATLAS_p;

            // FindObjectsOfTypeAll also returns inactive objects and loaded assets. The first name
            // match wins.
            UIAtlas[] LIST_p = (UIAtlas[])Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
            if (LIST_p.Length > 0)
            {
                for (int i = 0; i < LIST_p.Length; i++)
                {
                    if (atlas_name == LIST_p[i].name)
                    {
                        OLD_ATLAS_p = LIST_p[i];
                        OLD_ATLAS_NAME = atlas_name;
                        return OLD_ATLAS_p;
                    }
                }
            }
            OLD_ATLAS_p = null;
            OLD_ATLAS_NAME = atlas_name;
            return OLD_ATLAS_p;
        }
        static public int SET_XY(UISprite obj_p, float x, float y)
        {
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localPosition;
            VECTOR3.x = x;
            VECTOR3.y = y;
            obj_p.transform.localPosition = VECTOR3;
            return 0;
        }
        static public int SET_XY(UIButton obj_p, float x, float y)
        {
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localPosition;
            VECTOR3.x = x;
            VECTOR3.y = y;
            obj_p.transform.localPosition = VECTOR3;
            return 0;
        }
        /// <summary>
        /// Outputs are zeroed first, so a null object yields (0, 0).
        /// </summary>
        static public int GET_XY(UISprite obj_p, ref float x, ref float y)
        {
            x = 0;
            y = 0;
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localPosition;
            x = VECTOR3.x;
            y = VECTOR3.y;
            return 0;
        }
        static public int GET_XY(UIButton obj_p, ref float x, ref float y)
        {
            x = 0;
            y = 0;
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localPosition;
            x = VECTOR3.x;
            y = VECTOR3.y;
            return 0;
        }
        static public int GET_XY(UIWidget obj_p, ref float x, ref float y)
        {
            x = 0;
            y = 0;
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localPosition;
            x = VECTOR3.x;
            y = VECTOR3.y;
            return 0;
        }
        static public int GET_SIZE(UISprite obj_p, ref float w, ref float h)
        {
            w = 0;
            h = 0;
            if (obj_p == null) return 0;
            w = obj_p.width;
            h = obj_p.height;
            return 0;
        }
        static public int SET_SIZE(UISprite obj_p, int w, int h)
        {
            if (obj_p == null) return 0;
            obj_p.width = w;
            obj_p.height = h;
            return 0;
        }
        static public int SET_RA(UISprite obj_p, float ra)
        {
            if (obj_p == null) return 0;
            VECTOR3 = obj_p.transform.localEulerAngles;
            VECTOR3.z = ra;
            obj_p.transform.localEulerAngles = VECTOR3;
            return 0;
        }
        /// <summary>
        /// Rotates the sprite to ra about a pivot at offset (cen_x, cen_y) from (obj_x, obj_y). The
        /// offset is scaled by localScale, its x is negated, and it is rotated by ra and added to
        /// the object point. Example: offset (10, 0), scale 1, ra 90 gives x = -10, which rotates
        /// to (0, -10), so the sprite sits at (obj_x, obj_y - 10).
        /// </summary>
        static public int UISPRITE_ROT(UISprite obj_p, float obj_x, float obj_y, float cen_x, float cen_y, float ra)
        {
            VECTOR3 = obj_p.transform.localScale;

            cen_x *= VECTOR3.x;
            cen_y *= VECTOR3.y;

            // Sets the world-space rotation, whereas SET_RA sets the local one.
            VECTOR3 = obj_p.transform.eulerAngles;
            VECTOR3.z = ra;
            obj_p.transform.eulerAngles = VECTOR3;

            cen_x = -cen_x;
            ROT_2D(ref cen_x, ref cen_y, VECTOR3.z);

            int RET = SET_XY(obj_p, obj_x + cen_x, obj_y + cen_y);
            return 0;
        }

        /// <summary>
        /// Resets width and height to the atlas frame's size. Nothing changes when GetAtlasSprite
        /// returns null.
        /// </summary>
        static public int SNAP(UISprite obj_p)
        {
            if (obj_p == null) return 0;

            UISpriteData data_p = obj_p.GetAtlasSprite();
            if (data_p != null)
            {
                obj_p.width = data_p.width;
                obj_p.height = data_p.height;
            }
            return 0;
        }


        /// <summary>
        /// Sizes the collider to the sprite and centres it at (width/2, -height/2), so it extends
        /// right and down from the sprite origin. The halves use integer division: width 101 and
        /// height 51 give centre (50, -25). The z components are kept.
        /// </summary>
        static public int SNAP_BOX_COLLIDER(UISprite obj_p)
        {
            BoxCollider col_p = obj_p.GetComponent<BoxCollider>();
            if (col_p != null)
            {
                VECTOR3 = col_p.center;
                VECTOR3.x = obj_p.width / 2;
                VECTOR3.y = -(obj_p.height / 2);
                col_p.center = VECTOR3;

                VECTOR3 = col_p.size;
                VECTOR3.x = obj_p.width;
                VECTOR3.y = obj_p.height;
                col_p.size = VECTOR3;
            }
            return 0;
        }


        /// <summary>
        /// Scaled sizes are truncated to int, so a 75-pixel frame at 1.5 becomes 112.
        /// </summary>
        static public int SNAP(UISprite obj_p, float sc)
        {
            if (obj_p == null) return 0;

            UISpriteData data_p = obj_p.GetAtlasSprite();
            if (data_p != null)
            {
                obj_p.width = (int)(data_p.width * sc);
                obj_p.height = (int)(data_p.height * sc);
            }
            return 0;
        }

        static public int SNAP(UISprite obj_p, float sc_x, float sc_y)
        {
            if (obj_p == null) return 0;

            UISpriteData data_p = obj_p.GetAtlasSprite();
            if (data_p != null)
            {
                obj_p.width = (int)(data_p.width * sc_x);
                obj_p.height = (int)(data_p.height * sc_y);
            }
            return 0;
        }

        /// <summary>
        /// Puts the right sprite at the left sprite's x plus its width, at the same y. For example,
        /// left at (10, 5) with width 40 puts right at (50, 5).
        /// </summary>
        static public int X_CLOSE(UISprite left_obj_p, UISprite right_obj_p)
        {
            float x = 0, y = 0;
            int ret = GET_XY(left_obj_p, ref x, ref y);
            x += left_obj_p.width;

            ret = SET_XY(right_obj_p, x, y);
            return 0;
        }
    }
}

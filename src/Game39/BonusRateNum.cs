/*
 * Wraps one NGUI sprite object used as a single digit of a number, with setters for its sprite,
 * name, alpha, grey level, x position and size, plus hide and show.
 */
using UnityEngine;

namespace Game39
{
    public class BonusRateNum
    {
        GameObject obj;
        UISprite sprite;
        Vector3 pos = Vector3.zero;
        Color spriteColor;

        /// <summary>
        /// Moves the new object under the prefab's parent and sets its scale to 1.
        /// </summary>
        public BonusRateNum(GameObject objValue, GameObject numPrefab)
        {
            obj = objValue;
            sprite = obj.GetComponent<UISprite>();
            obj.transform.parent = numPrefab.transform.parent;
            obj.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetText(string spriteNameValue)
        {
            sprite.spriteName = spriteNameValue;
        }

        public void SetName(int index)
        {
            // Renames the sprite's GameObject to the index.
            sprite.name = index.ToString();
        }

        public void SetAlpha(float alphaValue)
        {
            sprite.alpha = alphaValue;
        }

        /// <summary>
        /// Takes a grey level from 0 to 255 and applies it to r, g and b at full opacity; 128 gives
        /// about 0.5 each.
        /// </summary>
        public void SetColor(float colorValue)
        {
            spriteColor.b = colorValue / 255.0f;
            spriteColor.g = colorValue / 255.0f;
            spriteColor.r = colorValue / 255.0f;
            spriteColor.a = 1;
            sprite.color = spriteColor;
        }

        public void SetPosX(float x)
        {
            pos.x = x;
            obj.transform.localPosition = pos;
        }

        public void SetSize(int x, int y)
        {
            sprite.width = x;
            sprite.height = y;
        }

        public void ReSet()
        {
            SetText("0");
            obj.SetActive(false);
        }
        /// <summary>
        /// Shows the digit again; SetNum calls this for each digit it uses.
        /// </summary>
        public void RePlay()
        {
            obj.SetActive(true);
        }
    }
}

/*
 * Wraps one GameObject that carries a UISprite as a single number display, placing it under the
 * prefab's parent and offering setters for its sprite, grey tint, alpha, x position and size, plus
 * Show and Reset to toggle its visibility.
 */
using UnityEngine;

namespace Game60
{
    public class SingleNumber
    {
        GameObject obj;
        UISprite sprite;
        /// <summary>
        /// The y and z of pos stay zero, so SetPosX also zeroes the object's other local
        /// coordinates.
        /// </summary>
        Vector3 pos = Vector3.zero;
        Color spriteColor;

        public SingleNumber(GameObject objValue, GameObject numPrefab)
        {
            obj = objValue;
            sprite = obj.GetComponent<UISprite>();

            // Setting parent keeps the world transform, so the local scale is reset to one
            // afterward.
            obj.transform.parent = numPrefab.transform.parent;
            obj.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetText(string spriteNameValue)
        {
            sprite.spriteName = spriteNameValue;
        }

        public void SetName(int num)
        {
            // A component's name is its GameObject's name, so 7 renames the object to "7".
            sprite.name = num.ToString();
        }

        public void SetAlpha(float alphaValue)
        {
            sprite.alpha = alphaValue;
        }

        public void SetColor(float colorValue)
        {
            // The input is on a 0–255 scale; 128 gives about 0.502 on each channel, a mid grey at
            // full opacity.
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

        public void Show()
        {
            obj.SetActive(true);
        }

        public void Reset()
        {
            // Reset puts back sprite "0" before hiding, while Show only activates and leaves the
            // sprite as set.
            SetText("0");
            obj.SetActive(false);
        }
    }
}

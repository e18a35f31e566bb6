/*
 * Wraps one digit sprite cloned from the number prefab, giving NumberPicMgr calls to set its
 * sprite name, position, colour, alpha and visibility. The constructor moves the clone under the
 * prefab's parent at unit scale, and Reset sets sprite "0" and hides the object.
 */
using UnityEngine ;

namespace Dalnetro
{
    public class SingleNumber {
        private GameObject obj;
        private UISprite sprite;
        private Vector3 pos = Vector3.zero;
        private Color spriteColor = new Color();

        public SingleNumber(GameObject objValue, GameObject numPrefab)
        {
            obj = objValue;
            sprite = obj.GetComponent<UISprite>();
            // Digits become siblings of the prefab rather than children of the object they were
            // added to.
            obj.transform.parent = numPrefab.transform.parent;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        public void SetText(string spriteNameValue)
        {
            sprite.spriteName = spriteNameValue;
        }
        public void SetName(int num)
        {
            sprite.name = num.ToString();
        }
        public void SetAlpha(float alphaValue)
        {
            sprite.alpha = alphaValue;
        }
        public void SetColor(float colorValue)
        {
            // Applies the same 0–255 level to red, green and blue with full opacity: 255 gives
            // white and 140 grey.
            spriteColor.b = colorValue / 255f;
            spriteColor.g = colorValue / 255f;
            spriteColor.r = colorValue / 255f;
            spriteColor.a = 1f;
            sprite.color = spriteColor;
        }
        public void SetPosX(float x)
        {
            // Only x changes; y and z stay 0.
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
            SetText("0");
            obj.SetActive(false);
        }
    }
}

/*
 * Wraps one reel icon's GameObject together with its sprite, transform and rest position. A
 * template is built from an existing object, further icons are cloned from it at set heights, and
 * sprites are switched by name or by icon index.
 */
using UnityEngine;

namespace Game33
{
    public class IconObject
    {
        public GameObject tObj;

        public UISprite tSprite;

        public Transform tTrans;

        public Vector3 tPos = new Vector3(0.0f, 0.0f, 0.0f);

        public int tResultIndex;

        public BubbleAnimation tBubble;

        public SpriteAnimation tSpriteAni;

        public IconObject(GameObject obj, string iconName)
        {
            tObj = obj;
            tObj.name = iconName + "0";
            tSprite = tObj.GetComponent<UISprite>();
            tTrans = tObj.transform;
            tPos = tTrans.localPosition;
        }

        /// <summary>
        /// The clone goes under the template's parent at the given height; its x and z come from
        /// tPos's zero default, not from the template.
        /// </summary>
        public IconObject(IconObject origin, int index, float height, string iconName)
        {
            tObj = (GameObject)MonoBehaviour.Instantiate(origin.tObj);
            tSprite = tObj.GetComponent<UISprite>();
            tObj.name = iconName + index;
            tObj.transform.parent = origin.tTrans.parent;
            tTrans = tObj.transform;
            tTrans.localPosition = Vector3.zero;
            tTrans.localScale = Vector3.one;
            tPos.y = height;
            tTrans.localPosition = tPos;
        }

        public void setSprite(string spriteName)
        {
            tSprite.spriteName = spriteName;
        }

        /// <summary>
        /// Indices outside the icon table fall back to the clam sprite through IconSource.
        /// </summary>
        public void setSprite(int spriteIndex)
        {
            string n = IconSource.getSpriteName(spriteIndex);
            tSprite.spriteName = n;
        }
    }
}

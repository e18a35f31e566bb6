/*
 * Wraps one pooled digit sprite: the constructor moves the new object under the template's parent
 * at unit scale, and the score scripts then position it, pick its sprite by character and show or
 * hide it.
 */
using UnityEngine;

namespace Game05
{
    public class PerNum
    {
        private GameObject _tGO;
        private UISprite _tSprite;
        private Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

        public PerNum(GameObject tGO, GameObject mBaseNum)
        {
            _tGO = tGO;
            _tSprite = _tGO.GetComponent<UISprite>();
            _tGO.transform.parent = mBaseNum.transform.parent;
            _tGO.transform.localScale = new Vector3(1, 1, 1);
        }

        public void SetText(string s)
        {
            // The sprite name is win_ followed by the character, so the atlas needs a sprite for
            // each character shown.
            _tSprite.spriteName = string.Format("win_{0}", s);
        }

        public void SetPosX(float x)
        {
            // y and z come from pos and stay 0, so only x places the digit.
            pos.x = x;
            _tGO.transform.localPosition = pos;
        }

        public void ReSet()
        {
            _tSprite.spriteName = string.Format("win_{0}", 0);
            _tGO.SetActive(false);
        }

        public void RePlay()
        {
            _tGO.SetActive(true);
        }
    }
}

/*
 * Draws an integer as a row of digit sprites centred on this object. NumPicManager keeps a pool of
 * NumObj and grows it only as needed; each SetScore hides every entry, then places, names and
 * shows only as many as the number has characters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game16
{
    public class NumPicManager : MonoBehaviour
    {
        public GameObject numPrefab;
        public float xSpace;
        public string spriteNameFront = string.Empty;
        List<NumObj> numObjs = new List<NumObj>();
        
        public void SetScore(int score)
        {
            // A negative score keeps its '-' sign as a character, so that sprite's name is
            // spriteNameFront plus "-".
            string digits = score.ToString();

            for (int i = 0; i < numObjs.Count; ++i)
            {
                numObjs[i].ReSet();
            }

            while (numObjs.Count < digits.Length)
            {
                numObjs.Add(new NumObj(NGUITools.AddChild(gameObject, numPrefab), numPrefab, spriteNameFront));
            }

            // Centres the row: for example, 3 digits with xSpace 20 start at -20 and sit at -20, 0
            // and 20.
            float posX = -(digits.Length - 1.0f) / 2.0f * xSpace;
            for (int i = 0; i < digits.Length; ++i)
            {
                numObjs[i].SetPosX(posX);
                posX += xSpace;
                numObjs[i].SetText(digits.Substring(i, 1));
                numObjs[i].Show();
            }
        }
    }


    public class NumObj
    {
        //物件）
        private GameObject obj;
        //座標
        private Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
        private UISprite objSprite;
        //Sprite名稱に付ける記号
        private string spriteFront = string.Empty;
        public NumObj(GameObject numObj, GameObject baseNum, string spriteNameFront)
        {
            obj = numObj;
            spriteFront = spriteNameFront;
            objSprite = obj.GetComponent<UISprite>();
            // The new object is moved under the prefab's parent rather than left under the
            // NGUITools parent, and is given unit scale.
            obj.transform.parent = baseNum.transform.parent;
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        public void SetText(string s)
        {
            objSprite.spriteName = spriteFront + string.Format("{0}", s);

        }

        public void SetPosX(float x)
        {
            pos.x = x;

            obj.transform.localPosition = pos;
        }

        public void ReSet()
        {
            // Hidden digits fall back to the 0 sprite.
            objSprite.spriteName = spriteFront + string.Format("{0}", 0);
            obj.SetActive(false);
        }

        public void Show()
        {
            obj.SetActive(true);
        }

    }

}

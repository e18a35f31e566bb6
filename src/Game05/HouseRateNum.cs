/*
 * Wraps one sprite object used to show part of the room rate: the constructor moves it under
 * mBaseNum's parent at unit scale, and the setters pick its sprite, x position, size and
 * visibility.
 */
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// 此脚本主要用于房间倍率显示
    /// </summary>
    public class HouseRateNum
    {
        private GameObject _tGO;
        private UISprite _tSprite;
        private Vector3 pos = Vector3.zero;

        public HouseRateNum(GameObject tGO, GameObject mBaseNum)
        {
            _tGO = tGO;
            _tSprite = _tGO.GetComponent<UISprite>();
            _tGO.transform.parent = mBaseNum.transform.parent;
            _tGO.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        //设置图片内容
        public void SetText(string s)
        {
            // The sprite name is win_ followed by s; s = "3" gives win_3.
            _tSprite.spriteName = string.Format("win_{0}", s);
        }

        public void SetPosX(float x)
        {
            // Only x is ever set, so y and z stay 0 from the zero vector.
            pos.x = x;
            _tGO.transform.localPosition = pos;
        }

        public void SetSize(int x, int y)
        {
            _tSprite.width = x;
            _tSprite.height = y;
        }

        public void ReSet()
        {
            _tGO.SetActive(false);
        }

        public void RePlay()
        {
            _tGO.SetActive(true);
        }
    }
}

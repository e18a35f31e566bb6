/*
 * Wraps one character sprite of a multiplier row; BonusRate creates these and sets each one's
 * sprite name, x position and size, then shows or hides it.
 */
using UnityEngine;

namespace Game05
{
	public class BonusRateNum
	{
		private GameObject _tGO;

		private UISprite _tSprite;

		private Vector3 pos = Vector3.zero;

		public BonusRateNum(GameObject tGO, GameObject mBaseNum)
		{
			this._tGO = tGO;
			this._tSprite = this._tGO.GetComponent<UISprite>();
			this._tGO.transform.parent = mBaseNum.transform.parent;
			this._tGO.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		public void SetText(string s)
		{
			this._tSprite.spriteName = string.Format("win_{0}", s);
		}

		public void SetPosX(float x)
		{
			// Only x is ever changed on pos, so y and z stay 0.
			this.pos.x = x;
			this._tGO.transform.localPosition = this.pos;
		}

		public void SetSize(int x, int y)
		{
			this._tSprite.width = x;
			this._tSprite.height = y;
		}

		public void ReSet()
		{
			this._tGO.SetActive(false);
		}

		public void RePlay()
		{
			this._tGO.SetActive(true);
		}
	}
}

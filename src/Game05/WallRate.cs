/*
 * Shows a multiplier such as X15 as a row of digit sprites. SetNum writes "X" plus the number,
 * clones NumPrefab into a pool of WallRateNum wrappers as needed and centres them. Ani1Play and
 * Update shrink the whole group from scale 2 back to 1. Init must run once before SetNum, because
 * SetNum reads the cached prefab sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
	public class WallRateNum
	{
		private GameObject _tGO;
		private UISprite _tSprite;
		Vector3 pos = Vector3.zero;
		public WallRateNum (GameObject tGO, GameObject mBaseNum )
		{
			
			_tGO = tGO;
			_tSprite = _tGO.GetComponent<UISprite> ();
			_tGO.transform.parent = mBaseNum.transform.parent;
			_tGO.transform.localScale = new Vector3 (1, 1, 1);

		}

		/// <summary>
		/// Depth 10 raises a digit for a result; 3 is the normal depth, which ReSet also restores.
		/// </summary>
		public void SetDepth(bool isChangeDepth)
		{
			if (isChangeDepth)
				_tSprite.depth = 10;
			else
				_tSprite.depth = 3;
		}

		public void SetText(string s)
		{
			// Each character maps to its own sprite, e.g. "X" to win_X and "7" to win_7.
			_tSprite.spriteName = string.Format ("win_{0}",s);
		}

		public void SetPosX(float x)
		{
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
			_tSprite.depth = 3;
			_tGO.SetActive (false);
		}

		public void RePlay()
		{
			_tGO.SetActive (true);
		}
	}

	public class WallRate : MonoBehaviour
	{
		[HideInInspector]
		public int BonusMultupleNum;
		public GameObject NumPrefab;
		private UISprite NumUISprite;
		private List<WallRateNum> multupleNum = new List<WallRateNum>();
		//旗子之間距離
		private float widthSpace = 93f;

		int currentAniState;

		private Vector3 textSize =  new Vector3(0, 0, 0);
		private float currentSizeX;
		private float currentSizeY;
		#region MultupleAni
		private bool isUpdate;
		private float speed = 0.1f;

		[HideInInspector]
		public bool isAnimationPlay = false;
		#endregion

		/// <summary>
		/// Bases the winning rate construct.
		/// </summary>
		public void Init()
		{
			NumUISprite = NumPrefab.GetComponent<UISprite> ();
			textSize = gameObject.transform.localScale;
		}


        void Update()
		{
			if (isAnimationPlay)
			{

				if (currentAniState == 0)
				{
				}
				else if(currentAniState == 1)
				{
					// Shrinks by 0.1 per frame from 2, clamping at 1. The frame after both axes
					// reach 1 stops the animation, about ten frames in all.
					if (currentSizeX <= 1 && currentSizeY <= 1)
					{
						isUpdate = false;
						Ani1Stop();
					}
					if ((currentSizeX - speed) > 1)
						currentSizeX -= speed;
					else 
						currentSizeX = 1;
					if ((currentSizeY - speed) > 1)
						currentSizeY -= speed;
					else 
						currentSizeY = 1;
					fixSize();
				}
			}

		}

		void fixSize ()
		{
			if (isUpdate)
			{
				textSize.x = currentSizeX;
				textSize.y = currentSizeY;
				gameObject.transform.localScale = textSize;
			}
		}

		/// <summary>
		/// Ani1s this instance.
		/// </summary>
		public void Ani1Play()
		{
			isAnimationPlay = true;
			textSize.x = 2f;
			textSize.y = 2f;
			currentSizeX = textSize.x;
			currentSizeY = textSize.y;
			currentAniState = 1;
			isUpdate = true;
		}

		/// <summary>
		/// Ani1_stops this instance.
		/// </summary>
		public void Ani1Stop()
		{
			currentAniState = 0;
			isUpdate = false;
			isAnimationPlay = false;
		}

		/// <summary>
		/// 旗子歸零的動作
		/// </summary>
		public void MultupleNumReset()
        {
			for (int i = 0; i < multupleNum.Count; i++)
            {
				multupleNum[i].ReSet();
			}
		}

        /// <summary>
        /// 設定倍率
        /// </summary>
        /// <param name="_num">Number.</param>
        public void SetNum(int _num, bool isResult)
        {
			BonusMultupleNum = _num;
            string tempStr = "X" + _num.ToString();
			// The pool only grows, so a later, shorter number reuses the first entries; extra
			// entries keep their old state until Reset hides them.
			while(multupleNum.Count < tempStr.Length)
            {
				multupleNum.Add (new WallRateNum(NGUITools.AddChild(gameObject, NumPrefab), NumPrefab));
            }
			if (isResult)
			{
				SetIconDepth (true);
			}

			// Two characters (X and one digit) are spaced 65 apart, and longer strings 53 apart.
			if (tempStr.Length == 2)
				widthSpace = 65;
			else 
				widthSpace = 53;
			
			// Centres the row: "X15" has length 3, so x starts at -53 and the characters sit at
			// -53, 0 and 53; "X5" gives -32.5 and 32.5.
			float x = -(tempStr.ToString ().Length - 1) / 2f * widthSpace;
			for (int i = 0; i < tempStr.ToString().Length; ++i )
			{
				multupleNum[i].SetPosX (x);
				// Both branches use three quarters of the prefab size with integer division: a
				// width of 90 gives 90/4*3 = 66.
				if (i == 0)
					multupleNum [i].SetSize (NumUISprite.width/4*3, NumUISprite.height/4*3);
				else
					multupleNum [i].SetSize (NumUISprite.width/4*3, NumUISprite.height/4*3);
				x += widthSpace;
				multupleNum [i].SetText (tempStr.ToString ().Substring (i, 1));
				multupleNum [i].RePlay ();
			}

		}
        //明示オッズとSIZE切り替える
        public void SetIconDepth(bool isChangeDepth)
        {
			for (int i = 0; i < multupleNum.Count; ++i) {
				multupleNum [i].SetDepth (isChangeDepth);
			}
        }
        /// <summary>
        /// 各種リセット用のコード
        /// </summary>
        public void Reset()
        {
			MultupleNumReset ();
        }
	}
}

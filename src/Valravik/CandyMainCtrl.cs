/*
 * Drives a set of CandyAnimCtrl groups for a bonus stage, addressed by 1-based group numbers,
 * except in setCandyOver, which takes an array index. FirstIntoBonus reactivates and repositions
 * every group and starts a short frame-counted state in Update. That state shows the candies on
 * its first frame and ends when m_TimeCount reaches StartTime. Each group's end-of-animation
 * callback feeds RecoverOver, which counts ends since newStage and starts a 0.86 s wait on the
 * first one.
 */
using System.Collections;
using UnityEngine;


namespace Valravik
{
	public class CandyMainCtrl: MonoBehaviour
	{
		public UIWidget m_SelfWidget;
		public CandyMainCtrl.VoidDelegate onJPMoveCenter;
		private int BonusCandySate=0;
		private int m_TimeCount=0;
		public CandyAnimCtrl[] AllCandy = new CandyAnimCtrl[5];
		private int i_SetIndex=0;
		public int WhichCandy=0;
		public int CandyCount=0;
		private int m_Index;
		public int FlyRaduis=0;
		public int EffectState=0;
		private int[] candyRandomArr=new int[6];
		public int StartTime=2;
		public string CandyIconName = string.Empty;

		private void Awake()
		{
			this.m_SelfWidget = base.GetComponent<UIWidget>();
			this.i_SetIndex = 0;
			while (this.i_SetIndex < this.AllCandy.Length)
			{
				// Assigns rather than adds to onAnimEnd, so any earlier handler on each group is
				// dropped.
				this.AllCandy[this.i_SetIndex].onAnimEnd = new CandyAnimCtrl.VoidDelegate(this.RecoverOver);
				this.i_SetIndex++;
			}
		}

		public void RecoverOver()
		{
			this.m_Index++;
			if (this.m_Index == 1)
			{
				Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine(this.PlayTaste());
			}
		}

		private IEnumerator PlayTaste()
		{
			yield return new WaitForSeconds(0.86f);
			yield break;
		}


		public void newStage()
		{
			this.m_Index = 0;
		}

		private void Update()
		{
			// F5 to F7 replay a show or a recovery from the inspector fields, or recover groups 1
			// to 5 with one candy each.
			if (Input.GetKeyDown(KeyCode.F5))
			{
				this.SetWhichCandyShow(this.WhichCandy, this.CandyCount, this.CandyIconName, this.FlyRaduis, this.EffectState, true, false);
			}
			if (Input.GetKeyDown(KeyCode.F6))
			{
				this.StartRecoverCandy(this.WhichCandy, this.CandyCount);
			}
			if (Input.GetKeyDown(KeyCode.F7))
			{
				this.StartRecoverCandy(1, 1);
				this.StartRecoverCandy(2, 1);
				this.StartRecoverCandy(3, 1);
				this.StartRecoverCandy(4, 1);
				this.StartRecoverCandy(5, 1);
			}
			if (this.BonusCandySate != 0)
			{
				if (this.BonusCandySate == 1)
				{
					this.m_TimeCount++;
					// With the default StartTime of 2, frame 1 shows the candies and frame 2 ends
					// the state; a StartTime of 1 or less ends it on frame 1 without showing
					// anything.
					if (this.m_TimeCount < this.StartTime)
					{
						if (this.m_TimeCount == 1)
						{
							this.SetWhichCandyShow(1, 1, "icon0", 5, 1, false, false);
							this.SetWhichCandyShow(2, 1, "icon1", 5, 1, false, false);
							this.SetWhichCandyShow(3, 1, "icon2", 5, 1, false, false);
							this.SetWhichCandyShow(4, 1, "icon3", 5, 1, false, false);
							this.SetWhichCandyShow(5, 1, "icon4", 5, 1, false, false);
							this.SetWhichCandyShow(6, 1, "icon5", 5, 1, false, false);
						}
					}
					else
					{
						this.m_TimeCount = 0;
						this.BonusCandySate = 0;
						this.m_SelfWidget.alpha = 1f;
						this.m_TimeCount = 0;
						this.BonusCandySate = 0;
					}
				}
			}
		}

		public void FirstIntoBonus()
		{
			this.ResetCandy();
			this.i_SetIndex = 0;
			while (this.i_SetIndex < this.AllCandy.Length)
			{
				this.AllCandy[this.i_SetIndex].ResetPos();
				this.i_SetIndex++;
			}
			this.m_SelfWidget.alpha = 1f;
			this.BonusCandySate = 1;
		}

		public void StartRecoverCandy(int _WhichCandy, int _CandyCount)
		{
			this.WhichCandy = _WhichCandy;
			this.CandyCount = _CandyCount;
			this.AllCandy[this.WhichCandy - 1].StartRecoverAnim(this.CandyCount);
		}

		public void SetWhichCandyShow(int _WhichCandy, int _CandyCount, string _SpriteName, int _Raduis, int _EffectState, bool _AlphaShow = true, bool _InAlphaShow = false)
		{
			this.WhichCandy = _WhichCandy;
			this.CandyCount = _CandyCount;
			this.AllCandy[_WhichCandy - 1].ResetPos();
			if (this.CandyCount == 1)
			{
				// The passed radius is replaced. Random.Range with ints excludes the upper bound,
				// so a single candy gets 1 to 4, and any other count gets 50.
				_Raduis = UnityEngine.Random.Range(1, 5);
			}
			else
			{
				_Raduis = 50;
			}
			this.AllCandy[_WhichCandy - 1].SetCandyState(_CandyCount, _SpriteName, _Raduis, _EffectState, _AlphaShow, _InAlphaShow);
		}

		public bool GetFlyAnimOver(int _WhichCandyGroup)
		{
			return this.AllCandy[_WhichCandyGroup - 1].FlyAnimOver();
		}

		public bool GetRecoverAnimOver(int _WhichCandyGroup)
		{
			return this.AllCandy[_WhichCandyGroup - 1].RecoverAnimOver();
		}

		/// <summary>
		/// Takes a 0-based index, unlike the group numbers used above, and hides that group until
		/// ResetCandy.
		/// </summary>
		public void setCandyOver(int index)
		{
			this.AllCandy[index].gameObject.SetActive(false);
		}

		public void ResetCandy()
		{
			this.i_SetIndex = 0;
			while (this.i_SetIndex < this.AllCandy.Length)
			{
				this.AllCandy[this.i_SetIndex].gameObject.SetActive(true);
				this.i_SetIndex++;
			}
		}

		private void CandyRandom()
		{
			for (int i = 0; i < 6; i++)
			{
				this.candyRandomArr[i] = i;
			}
			// Random.Range(0, j) excludes j, so slot j always trades with an earlier slot; at j =
			// 0 the range is empty and Range returns 0.
			for (int j = 5; j >= 0; j--)
			{
				int pick = UnityEngine.Random.Range(0, j);
				int picked = this.candyRandomArr[pick];
				this.candyRandomArr[pick] = this.candyRandomArr[j];
				this.candyRandomArr[j] = picked;
			}
		}

		public delegate void VoidDelegate();
	}
}

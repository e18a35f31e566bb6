/*
 * Runs the bonus free-spin overlay: an intro animation, a round counter sprite that fades out, and
 * a bull figure moved on and off screen. Start wires animation-end callbacks, then hides the
 * object. StartBonus shows the intro. When the intro ends, BonusRoundx5End notifies listeners,
 * drops the mask and parks the bull. When the count bar ends, ShowBull brings the bull and mask
 * in. Both rely on the SlotBarShow and SoundMgr static instances being set.
 */
using UnityEngine;

namespace Nordatec
{
	public class SpinCounter : MonoBehaviour
	{
		private void Start()
		{
			this.m_Counter.alpha = 0f;
			this.m_Roundx5.GetComponent<AniCallBack>().onAniEnd = new AniCallBack.VoidDelegate(this.BonusRoundx5End);
			this.m_CountBar.onAniEnd = new AniCallBack.VoidDelegate(this.ShowBull);
			this.m_Roundx5.SetActive(false);
			// The object is left inactive, so StartBonus reactivates it.
			base.gameObject.SetActive(false);
		}

		private void Update()
		{
			if (this.m_bPlay)
			{
				this.m_iTimer++;
				// The counter stays fully visible for 30 frames, then fades over 15. For example,
				// frame 36 gives alpha 0.6, and frame 45 ends the fade.
				if (this.m_iTimer > 30)
				{
					this.m_Counter.alpha = Mathf.Lerp(1f, 0f, (float)(this.m_iTimer - 30) / 15f);
					if (this.m_iTimer == 45)
					{
						this.m_bPlay = false;
						this.m_iTimer = 0;
						this.m_Counter.alpha = 0f;
					}
				}
			}
		}

		private void ShowBull()
		{
			SlotBarShow.m_Instance.ShowMask(true);
			this.m_BullPos.y = 0f;
			this.m_Bull.localPosition = this.m_BullPos;
			SoundMgr.m_Instance.PlaySound(1);
		}

		private void BonusRoundx5End()
		{
			if (this.OnBonusRoundx5End != null)
			{
				this.OnBonusRoundx5End();
			}
			SlotBarShow.m_Instance.ShowMask(false);
			this.m_Roundx5.SetActive(false);
			// y 9999 parks the bull off screen, and ShowBull returns it to y 0.
			this.m_BullPos.y = 9999f;
			this.m_Bull.localPosition = this.m_BullPos;
		}

		public void StartBonus()
		{
			this.m_Roundx5.SetActive(true);
			base.gameObject.SetActive(true);
		}

		public void PlayRound(int e_iRound)
		{
			// Round 1 shows "x5" and round 5 shows "x1", counting down the spins left.
			this.m_Counter.spriteName = "Freespin_font_x" + (6 - e_iRound).ToString();
			this.m_Counter.MakePixelPerfect();
			this.m_Counter.alpha = 1f;
			this.m_iTimer = 0;
			this.m_bPlay = true;
		}

		public void Reset()
		{
			this.m_Roundx5.SetActive(false);
			this.m_bPlay = false;
			this.m_iTimer = 0;
			this.m_Counter.alpha = 0f;
			base.gameObject.SetActive(false);
		}

		public SpinCounter.VoidDelegate OnBonusRoundx5End;

		public GameObject m_Roundx5;

		public UISprite m_Counter;

		public AniCallBack m_CountBar;

		public Transform m_Bull;

		private int m_iTimer;

		private Vector2 m_BullPos = Vector2.zero;

		private bool m_bPlay;

		public delegate void VoidDelegate();
	}
}

/*
 * Shows a win amount with scale tweens and coin particles, counting frames in Update and raising
 * OnFinish at the end. A normal win holds the number for 60 frames. A free-spin win first shows
 * half the amount with an x2 marker, swaps to the full amount at frame 21 and finishes at frame
 * 81.
 */
namespace Game46
{
	public class CScoreMgr : UnityEngine.MonoBehaviour
	{
		public CSpriteNumber m_SpNum;

		public UnityEngine.GameObject m_goX2;

		public CCoinEffect m_CoinEffect;

		private UIWidget m_Widget;

		private int m_iTick;

		private int m_iStep;

		private long m_iNum;

		public event CScoreMgr.VoidDelegate OnFinish;

		/// <summary>
		/// Example with bFree: 300 first shows 150 beside the x2 marker.
		/// </summary>
		public void PlayNumber(long iNum, bool bFree = false)
		{
			this.m_CoinEffect.Reset();
			this.m_iTick = 0;
			if (!bFree)
			{
				this.m_CoinEffect.PlayParticle(iNum);
				CWidgetTween.PlayScale(this.m_Widget, 0f, 1f, 10);
				this.m_SpNum.SetNumber(iNum);
				this.m_iStep = 1;
			}
			else
			{
				this.m_iNum = iNum;
				CWidgetTween.PlayScale(this.m_Widget, 0f, 1f, 8);
				this.m_SpNum.SetNumber(this.m_iNum / 2L);
				this.m_goX2.SetActive(true);
				this.m_iStep = 2;
				CSoundMgr.GetInstance.PlaySound(14);
			}
		}

		public void Reset()
		{
			this.m_CoinEffect.Reset();
		}

		/// <summary>
		/// Only the particle height depends on bBonus.
		/// </summary>
		public void ResetPos(bool bBonus)
		{
			if (bBonus)
			{
				this.m_CoinEffect.m_Particle.transform.localPosition = new UnityEngine.Vector2(0f, 30f);
				this.m_CoinEffect.m_iPlanePosY = -266;
			}
			else
			{
				this.m_CoinEffect.m_Particle.transform.localPosition = new UnityEngine.Vector2(0f, -50f);
				this.m_CoinEffect.m_iPlanePosY = -266;
			}
		}

		/// <summary>
		/// Caches the widget if none is assigned and hides the x2 marker.
		/// </summary>
		private void Awake()
		{
			if (this.m_Widget == null)
			{
				this.m_Widget = base.GetComponent<UIWidget>();
			}
			this.m_goX2.SetActive(false);
		}

		private void Update()
		{
			if (this.m_iStep == 1)
			{
				if (this.m_iTick == 60)
				{
					this.m_iStep = 0;
					CWidgetTween.PlayScale(this.m_Widget, 1f, 0f, 5);
					this.m_CoinEffect.MoveToTarget();
					if (this.OnFinish != null)
					{
						this.OnFinish();
					}
				}
				else
				{
					this.m_iTick++;
				}
			}
			else if (this.m_iStep == 2)
			{
				// The 3-frame grow-and-fade ends at frame 21, where the number swaps and the
				// widget returns.
				if (this.m_iTick == 18)
				{
					CWidgetTween.PlayScale(this.m_Widget, 1f, 1.5f, 3);
					CWidgetTween.PlayAlpha(this.m_Widget, 1f, 0f, 3, null);
					this.m_CoinEffect.PlayParticle(this.m_iNum);
				}
				else if (this.m_iTick == 21)
				{
					this.m_goX2.SetActive(false);
					CWidgetTween.PlayScale(this.m_Widget, 1.5f, 1f, 5);
					CWidgetTween.PlayAlpha(this.m_Widget, 0f, 1f, 5, null);
					this.m_SpNum.SetNumber(this.m_iNum);
				}
				else if (this.m_iTick == 81)
				{
					this.m_iStep = 0;
					CWidgetTween.PlayScale(this.m_Widget, 1f, 0f, 5);
					this.m_CoinEffect.MoveToTarget();
					if (this.OnFinish != null)
					{
						this.OnFinish();
					}
					return;
				}
				this.m_iTick++;
			}
		}

		public delegate void VoidDelegate();
	}
}

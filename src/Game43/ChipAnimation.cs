/*
 * Moves one pooled chip sprite toward a target with SmoothDamp each frame and fades it once it is
 * close. It then reports the bet area and chip value through the optional callback and hands
 * itself back to its ChipAnimationMag. stop returns a flying chip to the pool without the
 * callback.
 */
using UnityEngine;

namespace Game43
{
public class ChipAnimation : MonoBehaviour
{
	private float m_fSmoothTime = 0.1f;

	/// <summary>
	/// SmoothDamp velocity carried between frames.
	/// </summary>
	private Vector3 m_velovity = Vector3.zero;

	private ChipAnimationMag m_Mother;

	private UISprite m_Sprite;

	private Transform m_transChip;

	private Vector3 m_posTarget;

	private bool m_bPlayFly;

	private ChipAnimationMag.voidFlyFinished m_voidFlyFinished;

	private int m_nBetAreaIndex;

	private int m_nSelectChipValue;

	private bool m_bFlyToWin;

	public void init(ChipAnimationMag mother)
	{
		this.m_Mother = mother;
		this.m_transChip = base.transform;
		this.m_Sprite = this.m_transChip.GetComponent<UISprite>();
		this.m_Sprite.alpha = 0f;
	}

    private void Update()
    {
        if (this.m_bPlayFly)
        {
            if (this.m_bFlyToWin)
            {
                // Win flights fade within 0.2 units and other flights within 0.3. Alpha drops 0.2
                // a frame, so from 1 the chip vanishes in about five frames while it keeps moving.
                if (Vector3.Distance(this.m_transChip.position, this.m_posTarget) < 0.2f)
                {
                    this.m_Sprite.alpha -= 0.2f;
                    if (this.m_Sprite.alpha <= 0f)
                    {
                        this.finished();
                    }
                }
            }
            else if (Vector3.Distance(this.m_transChip.position, this.m_posTarget) < 0.3f)
            {
                this.m_Sprite.alpha -= 0.2f;
                if (this.m_Sprite.alpha <= 0f)
                {
                    this.finished();
                }
            }
            this.m_transChip.position = Vector3.SmoothDamp(this.m_transChip.position, this.m_posTarget, ref this.m_velovity, this.m_fSmoothTime);
        }
    }

    public void playFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, ChipAnimationMag.voidFlyFinished flyFinished = null)
	{
		this.m_nBetAreaIndex = betAreaIndex;
		this.m_nSelectChipValue = chipValue;
		// Values other than 500, 1000, 5000 and 10000 keep whatever sprite the chip last showed.
		if (chipValue == 500)
		{
			this.m_Sprite.spriteName = "chip_s1";
		}
		else if (chipValue == 1000)
		{
			this.m_Sprite.spriteName = "chip_s2";
		}
		else if (chipValue == 5000)
		{
			this.m_Sprite.spriteName = "chip_s3";
		}
		else if (chipValue == 10000)
		{
			this.m_Sprite.spriteName = "chip_s4";
		}
		this.m_transChip.position = init;
		this.m_posTarget = target;
		this.m_Sprite.alpha = 1f;
		// Win flights use a 0.3 smooth time, so they travel more slowly than other flights at 0.1.
		this.m_fSmoothTime = ((!flyToWin) ? 0.1f : 0.3f);
		this.m_bFlyToWin = flyToWin;
		this.m_bPlayFly = true;
		this.m_voidFlyFinished = flyFinished;
	}

	public void stop()
	{
		if (this.m_bPlayFly)
		{
			this.recovery();
		}
	}

	private void recovery()
	{
		this.m_Sprite.alpha = 0f;
		this.m_bPlayFly = false;
		this.m_Mother.recovery(base.gameObject);
	}

	private void finished()
	{
		// The m_bPlayFly guard and the cleared callback make a chip report and return to the pool
		// only once per flight.
		if (this.m_bPlayFly)
		{
			if (this.m_voidFlyFinished != null)
			{
				this.m_voidFlyFinished(this.m_nBetAreaIndex, this.m_nSelectChipValue);
				this.m_voidFlyFinished = null;
			}
			this.recovery();
		}
	}
}
}

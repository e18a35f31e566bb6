/*
 * Fades a bet-area background sprite each frame by a fixed alpha step. playFadeBG fades once in
 * either direction and can bounce back out after a full fade-in. Ping-pong mode keeps reversing at
 * both ends until reset clears every mode and hides the sprite.
 */
using UnityEngine;

namespace Game43
{
public class BetAreaLight : MonoBehaviour
{
	public UISprite m_sprBg;

	private float m_nDecAlpha;

	private bool m_bFadeIn;

	private bool m_bFadeOut;

	private bool m_bPingPong;

	private bool m_bPingPongOne;

	public void init()
	{
		this.m_sprBg.alpha = 0f;
	}

    private void Update()
    {
        if (this.m_bFadeIn)
        {
            if (this.m_sprBg.alpha < 1f)
            {
                this.m_sprBg.alpha += this.m_nDecAlpha;
            }
            else
            {
                this.m_sprBg.alpha = 1f;
                this.m_bFadeIn = false;
                // With pingPongOne set, a finished fade-in starts one fade-out and clears the
                // flag, so the bounce happens once.
                if (this.m_bPingPongOne)
                {
                    this.m_bFadeOut = true;
                    this.m_bPingPongOne = false;
                }
            }
        }
        if (this.m_bFadeOut)
        {
            if (0f < this.m_sprBg.alpha)
            {
                this.m_sprBg.alpha -= this.m_nDecAlpha;
            }
            else
            {
                this.m_sprBg.alpha = 0f;
                this.m_bFadeOut = false;
            }
        }
        // Reverses only at exactly 1 or 0, which the fade branches reach by clamping when they
        // finish.
        if (this.m_bPingPong)
        {
            if (this.m_sprBg.alpha == 1f)
            {
                this.m_bFadeOut = true;
                this.m_bFadeIn = false;
            }
            else if (this.m_sprBg.alpha == 0f)
            {
                this.m_bFadeIn = true;
                this.m_bFadeOut = false;
            }
        }
    }

    public void reset()
	{
		this.stopFlickBG();
	}

	public void playFadeBG(bool fadeIn, bool pingPongOne, float decAlpha)
	{
		this.m_bFadeIn = fadeIn;
		this.m_bFadeOut = !fadeIn;
		this.m_bPingPongOne = pingPongOne;
		this.m_nDecAlpha = decAlpha;
	}

	private void playFlickBG(float decAlpha)
	{
		// Starting from alpha 0, as after init or reset, the next frame begins a fade-in.
		this.m_bPingPong = true;
		this.m_nDecAlpha = decAlpha;
	}

	private void stopFlickBG()
	{
		this.m_bPingPong = false;
		this.m_bFadeIn = false;
		this.m_bFadeOut = false;
		this.m_sprBg.alpha = 0f;
	}
}
}

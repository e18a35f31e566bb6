/*
 * Plays a win celebration through an Animator whose controller is chosen from a turbo flag and a
 * score multiplier, and later tears it down. ActiveAnim(true) starts the animation, while
 * ActiveAnim(false) fires the Exit trigger and starts a frame count. Update uses that count to
 * stop the Animator, fade the background and, after 60 frames, hide every effect through
 * ResetWinShowAnimEffet.
 */
using UnityEngine;

public class NewWinShowAnimEffect : MonoBehaviour
{
    public Animator m_WinShowAnim;
    public RuntimeAnimatorController[] m_Controllers;
    public GameObject[] m_FireWorks;
    public GameObject[] m_WinWords;
    public GameObject[] m_WinCoins;
    public AnimatedColor m_BG;
    public GameObject m_LightForCoin;
    Color m_Color;

    public Material m_CoinMat;
	public Texture2D[] m_CoinTexture;

	int index;
    bool m_WaitClose;
    int m_Tick;

	// Update is called once per frame
	void Update ()
    {
        if (m_WaitClose == false)
            return;
        m_Tick++;
        if(m_Tick>= 60)
        {
            m_Tick = 0;
            m_WaitClose = false;
            ResetWinShowAnimEffet();
        }
        else if(m_Tick == 8)
        {
            // On frame 8 the Animator is stopped, and the background colour is captured as the
            // starting point of the fade.
            m_WinShowAnim.enabled = false;
            m_Color = m_BG.color;
        }
        else if(m_Tick>8 && m_Color.a>0)
        {
            // Alpha drops by 0.2 per frame, so a fully opaque background fades out in about five
            // frames.
            m_Color.a -= 0.2f;
            m_BG.color = m_Color;
        }
	}

    public void ActiveAnim(bool _active, bool _isTurbo = false, float _Scoremulti = 0)
    {
        if (_active)
        {
            if (_isTurbo)
            {
                // Turbo wins need at least four controllers. A multiplier of 50 picks index 1, 500
                // falls in the 100 to 999 band and picks index 2, and 1500 picks index 3.
                if (_Scoremulti <= 99)
                    m_WinShowAnim.runtimeAnimatorController = m_Controllers[1];
                else if (_Scoremulti <= 999 && _Scoremulti > 99)
                    m_WinShowAnim.runtimeAnimatorController = m_Controllers[2];
                else if (_Scoremulti > 999)
                    m_WinShowAnim.runtimeAnimatorController = m_Controllers[3];
            }
            else
                m_WinShowAnim.runtimeAnimatorController = m_Controllers[0];

			m_WinShowAnim.enabled = true;
            m_LightForCoin.SetActive(true);
        }
        else if(m_WinShowAnim.enabled)
        {
            // Closing only takes effect while the Animator is enabled. A second call before frame
            // 8 resets the countdown to zero.
            m_WinShowAnim.SetTrigger("Exit");
            m_Tick = 0;
            m_WaitClose = true;
        }
            
    }

	public void SetCoinTexture(bool _isGoldCoin)
	{
		if (_isGoldCoin) {
			// Index 0 holds the gold-coin texture and index 1 the other one; the chosen texture is
			// set on the material's _Diffuse property.
			m_CoinMat.SetTexture ("_Diffuse", m_CoinTexture[0]);
		} else {
			m_CoinMat.SetTexture ("_Diffuse", m_CoinTexture[1]);
		}
	}

    public void ResetWinShowAnimEffet()
    {
        m_WinShowAnim.enabled = false;
		index = 0;
		// The loop touches the first three entries of each array, so each array needs at least
		// three elements.
		for (;index< 3;index++)
		{
			m_FireWorks [index].SetActive (false);
			m_WinWords [index].SetActive (false);
			m_WinCoins [index].SetActive (false);
		}
        m_LightForCoin.SetActive(false);
        m_BG.gameObject.SetActive(false);

    }
}

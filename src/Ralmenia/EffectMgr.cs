using UnityEngine;

namespace Ralmenia
{
    /// <summary>
    /// The cabinet's effects: the LED banner (one sprite per state), the reel lights, the win
    /// lights, the forecast lights while a bonus may still land, the purple pay line and the
    /// "good luck" sign. InitData puts everything back to the idle look.
    /// </summary>
    public class EffectMgr : MonoBehaviour
    {
        public UISprite m_Led;
        /// <summary>One light under each reel, lit as the reel starts to stop.</summary>
        public GameObject[] m_ReelLight;
        public GameObject m_LightDefault;
        public GameObject m_LightNormal;
        public GameObject m_LightBigWin;
        public GameObject m_LightSuperWin;
        /// <summary>Forecast lights for one and for two bonus icons held.</summary>
        public GameObject[] m_LightForecast;
        public GameObject m_LightSuperForecast;
        public GameObject m_PurpleLine;
        public GameObject m_PurpleLineLoop;
        public GameObject m_GoodLuck;

        public void InitData()
        {
            SetLedSpinBefore();
            SetLightDefault();
            for (int i = 0; i < m_ReelLight.Length; i++)
                m_ReelLight[i].SetActive(false);
            for (int i = 0; i < m_LightForecast.Length; i++)
                m_LightForecast[i].SetActive(false);
            m_LightSuperForecast.SetActive(false);
            ClosePurpleLine();
            m_GoodLuck.SetActive(false);
        }

        public void SetLedSpinBefore() { m_Led.spriteName = "led_spinbefore"; }
        public void SetLedSpin() { m_Led.spriteName = "led_spin"; }
        public void SetLedBonusForecast() { m_Led.spriteName = "led_bonusforecast"; }
        public void SetLedSuperBonusForecast() { m_Led.spriteName = "led_superbonusforecast"; }
        public void SetLedNormalWin() { m_Led.spriteName = "led_normalwin"; }
        public void SetLedSuperBigWin() { m_Led.spriteName = "led_superbigwin"; }

        public void ShowGoodLuck()
        {
            m_GoodLuck.SetActive(true);
        }

        /// <summary>Lights the reel lights up to and including reel _iIdx.</summary>
        public void SetLight(int _iIdx)
        {
            for (int i = 0; i < m_ReelLight.Length; i++)
                m_ReelLight[i].SetActive(i <= _iIdx);
        }

        public void SetLightDefault()
        {
            m_LightDefault.SetActive(true);
            m_LightNormal.SetActive(false);
            m_LightBigWin.SetActive(false);
            m_LightSuperWin.SetActive(false);
        }

        public void SetLightNormal(bool _isOn = true) { SetWinLight(m_LightNormal, _isOn); }
        public void SetLightBigWin(bool _isOn = true) { SetWinLight(m_LightBigWin, _isOn); }
        public void SetLightSuperWin(bool _isOn = true) { SetWinLight(m_LightSuperWin, _isOn); }

        /// <summary>_iCount bonus icons held: 1 or 2.</summary>
        public void SetLightForecast(int _iCount)
        {
            for (int i = 0; i < m_LightForecast.Length; i++)
                m_LightForecast[i].SetActive(i == _iCount - 1);
        }

        public void SetLightSuperForecast()
        {
            for (int i = 0; i < m_LightForecast.Length; i++)
                m_LightForecast[i].SetActive(false);
            m_LightSuperForecast.SetActive(true);
        }

        public void SetPurpleLineScore()
        {
            m_PurpleLine.SetActive(true);
        }

        public void SetPurpleLineScoreLoop()
        {
            m_PurpleLineLoop.SetActive(true);
        }

        public void ClosePurpleLineScoreLoop()
        {
            m_PurpleLineLoop.SetActive(false);
        }

        public void ClosePurpleLine()
        {
            m_PurpleLine.SetActive(false);
            m_PurpleLineLoop.SetActive(false);
        }

        private void SetWinLight(GameObject light, bool _isOn)
        {
            m_LightDefault.SetActive(!_isOn);
            light.SetActive(_isOn);
        }
    }
}

/*
 * Drives two candle flame animations, the children "CandleLeft" and "CandleRight", through their
 * CAnimate components. initCandle must run first: it finds both children and sets them up stopped.
 * setPic gives both the same 20 frame names, bonus or normal. StartCandle and StopCandle gate
 * playback, and the owner's per-frame tick call advances both only while playing.
 */
using UnityEngine;

/// <summary>
///蠟燭類
/// </summary>
namespace Valravik {
    public class CCandle : MonoBehaviour
    {
        private CAnimate m_CandleL;//左邊蠟燭
        private CAnimate m_CandleR;//右邊蠟燭
        private bool m_bPlay;//控制播放
        public void initCandle()//拿到蠟燭，設定播放動畫格式
        {
            UISprite Lspr = gameObject.transform.Find("CandleLeft").GetComponent<UISprite>();
            UISprite Rspr = gameObject.transform.Find("CandleRight").GetComponent<UISprite>();
            m_CandleL = Lspr.gameObject.GetComponent<CAnimate>();
            m_CandleR = Rspr.gameObject.GetComponent<CAnimate>();
            m_CandleL.setInitAnimate(Lspr, true, 1, 2, 20);
            m_CandleL.stop();
            m_CandleR.setInitAnimate(Rspr, true, 1, 2, 20);
            m_CandleR.stop();
        }

        public void setPic(bool b)//顯示
        {
            // Builds 20 frame names with two-digit indices. For example, i = 5 gives
            // "candle_bonus05" or "candle_normal_05"; the bonus names have no underscore before
            // the number.
            string[] aryS = new string[20];
            for (int i = 0; i < 20; i++)
            {
                if (b)
                {
                    aryS[i] = "candle_bonus" + string.Format("{0:D2}", i);
                }
                else
                {
                    aryS[i] = "candle_normal_" + string.Format("{0:D2}", i);
                }
            }           
            m_CandleL.setPicStr(aryS);
            m_CandleR.setPicStr(aryS);
        }

        public void StartCandle()//開始播放
        {
            m_bPlay = true;
            m_CandleL.play();
            m_CandleR.play();
        }

        public void StopCandle()//停播
        {
            m_bPlay = false;
            m_CandleL.stop();
            m_CandleR.stop();
        }

        public void tick()
        {
            if (m_bPlay)
            {
                m_CandleL.tick();
                m_CandleR.tick();
            }
        }
    }
}

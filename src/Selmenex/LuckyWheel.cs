using UnityEngine;

namespace Selmenex
{
    /// <summary>
    /// The lucky wheel scene. Game80Main hands it the stage's wheel value (OnSetNum: a multiple
    /// of the bet, or FREE_GAME) halfway into the scene change and calls OnSceneFinish once the
    /// scene is in; the wheel then spins SPIN_TICKS calls of tick, shows the value for SHOW_TICKS
    /// and hands back: FREE_GAME shows the free game's banner and hands it its data (OnRxFreeGame),
    /// then CHANGE_TICKS later changes the scene and starts it (OnSceneOver); any other value
    /// changes back to the normal game and ends the wheel (OnLWEnd).
    /// </summary>
    public class LuckyWheel : MonoBehaviour
    {
        public const int FREE_GAME = 254;
        public const int SPIN_TICKS = 90;
        public const int SHOW_TICKS = 45;
        public const int CHANGE_TICKS = 90;

        public Transform m_Wheel;
        public UILabel m_Num;
        public float m_fSpinSpeed = 20f;

        private int m_iNum = 0;
        private int m_iTick = -1;

        public void OnSetNum(int num)
        {
            m_iNum = num;
        }

        public void OnScenehalf()
        {
            gameObject.SetActive(true);
            m_Num.gameObject.SetActive(false);
            m_iTick = -1;
        }

        public void OnSceneFinish()
        {
            m_iTick = 0;
        }

        public void reset()
        {
            m_iTick = -1;
            m_iNum = 0;
            m_Num.gameObject.SetActive(false);
        }

        public void tick()
        {
            if (m_iTick < 0)
                return;
            m_iTick++;
            if (m_iTick < SPIN_TICKS)
            {
                m_Wheel.Rotate(0f, 0f, m_fSpinSpeed * (SPIN_TICKS - m_iTick) / SPIN_TICKS);
            }
            else if (m_iTick == SPIN_TICKS)
            {
                m_Num.text = m_iNum == FREE_GAME ? string.Empty : "x" + m_iNum;
                m_Num.gameObject.SetActive(true);
                CSoundManager.GetInstance.PlayFxSound(13);
            }
            else if (m_iTick == SPIN_TICKS + SHOW_TICKS)
            {
                Game80Main game = GameRoot.instance.m_game;
                if (m_iNum == FREE_GAME)
                {
                    game.m_MsgMgr.PlayLwToFreeGame();
                    game.OnRxFreeGame();
                }
                else
                {
                    m_iTick = -1;
                    game.m_MsgMgr.PlayLwToNg();
                    game.m_BgAlpha.Ani2Play();
                    game.OnLWEnd();
                }
            }
            else if (m_iTick == SPIN_TICKS + SHOW_TICKS + CHANGE_TICKS)
            {
                // The free game's banner is in: the scene changes to the free game, which starts.
                m_iTick = -1;
                GameRoot.instance.m_game.m_BgAlpha.Ani3Play();
                GameRoot.instance.m_game.m_FreeGame.OnSceneOver();
            }
        }
    }
}

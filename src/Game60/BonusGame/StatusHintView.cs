/*
 * Shows one of three status hints (sleep in, sleep out, eating a golden apple), each time hiding
 * the other two, replaying the shared view player and playing a matching sound. Init must run
 * before any Show method, since it creates the timer used for the apple sound.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class StatusHintView : MonoBehaviour
    {
        [SerializeField]
        ViewPlayer m_viewPlayer;
        [SerializeField]
        GameObject m_uiSleepIn;
        [SerializeField]
        GameObject m_uiSleepOut;
        [SerializeField]
        GameObject m_uiEatGoldApple;

        DelayAction m_delayAction;

        public void Init()
        {
            m_delayAction = new DelayAction();
            m_viewPlayer.Init();
        }

        public void ShowSleepIn()
        {
            ShowView(m_uiSleepIn);
            m_viewPlayer.ResetView();
            m_viewPlayer.Play();

            BonusSoundManager._instance.PlayAnimalSleepIn();
        }

        public void ShowSleepOut()
        {
            ShowView(m_uiSleepOut);
            m_viewPlayer.ResetView();
            m_viewPlayer.Play();

            BonusSoundManager._instance.PlayAnimalAwake();
        }

        public void ShowEatGoldApple(float _fDelayPlaySound = 0)
        {
            ShowView(m_uiEatGoldApple);
            m_viewPlayer.ResetView();
            m_viewPlayer.Play();

            // The cheer waits _fDelayPlaySound, default 0, while the other two hints play their
            // sound at once.
            m_delayAction.PlayAction(_fDelayPlaySound,
                BonusSoundManager._instance.PlayAppleCheer);
        }

        void ShowView(GameObject view)
        {
            // All three are hidden first so only the requested hint stays visible.
            m_uiSleepIn.SetActive(false);
            m_uiSleepOut.SetActive(false);
            m_uiEatGoldApple.SetActive(false);
            view.SetActive(true);
        }
    }
}

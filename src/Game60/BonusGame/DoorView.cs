/*
 * Plays a door animation as the transition into four bonus-game phases: entering, showing rank,
 * the wheel game and exiting. Each public Play method stores the end callback, picks whether door
 * sounds play, hides the door and passes one serialized timing pair to PlayDoorIn. PlayDoorIn
 * starts two separate timers at once: one fires the stored callback, the other sends the door's
 * out trigger. Init must run first because it creates both timers.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class DoorView : MonoBehaviour
    {
        [SerializeField]
        Animator m_doorAni;
        [SerializeField]
        string m_sOutTrigger = string.Empty;
        [SerializeField]
        PlayInfo m_enterGameInfo = new PlayInfo();
        [SerializeField]
        PlayInfo m_rankInfo = new PlayInfo();
        [SerializeField]
        PlayInfo m_wheelGameInfo = new PlayInfo();
        [SerializeField]
        PlayInfo m_exitGameInfo = new PlayInfo();

        [SerializeField]
        float m_fDelayStopBGM;

        DelOnPlayEnd m_onPlayEnd;
        DelayAction m_delayOut;
        DelayAction m_delayPlay;

        /// <summary>
        /// Set by each public Play method before PlayDoorIn, so the open sound and the later close
        /// sound follow the same choice; only the rank and exit phases use sound.
        /// </summary>
        bool m_bIsPlaySound = false;

        public void Init()
        {
            m_delayPlay = new DelayAction();
            m_delayOut = new DelayAction();
            ResetView();
        }

        public void ResetView()
        {
            m_doorAni.gameObject.SetActive(false);
        }

        public void PlayEnterGame(DelOnPlayEnd _onPlayEnd = null)
        {
            m_bIsPlaySound = false;
            m_onPlayEnd = _onPlayEnd;
            ResetView();
            PlayDoorIn(m_enterGameInfo);
        }

        public void PlayShowRank(DelOnPlayEnd _onPlayEnd = null)
        {
            m_bIsPlaySound = true;
            m_onPlayEnd = _onPlayEnd;
            ResetView();
            PlayDoorIn(m_rankInfo);
        }

        public void PlayWheelGame(DelOnPlayEnd _onPlayEnd = null)
        {
            m_bIsPlaySound = false;
            m_onPlayEnd = _onPlayEnd;
            ResetView();
            PlayDoorIn(m_wheelGameInfo);
        }

        public void PlayExitGame(DelOnPlayEnd _onPlayEnd = null)
        {
            m_bIsPlaySound = true;
            m_onPlayEnd = _onPlayEnd;
            ResetView();
            PlayDoorIn(m_exitGameInfo);

            // Only the exit phase also stops the background music, after m_fDelayStopBGM.
            BonusSoundManager._instance.StopBGM(m_fDelayStopBGM);
        }

        void PlayDoorIn(PlayInfo _play)
        {
            m_doorAni.gameObject.SetActive(true);

            if (m_bIsPlaySound)
            {
                BonusSoundManager._instance.PlayDoorOpen();
            }

            // The timers run independently: with fPlayTime 1.5 and fOutTime 2 the callback fires
            // at 1.5 and the door leaves at 2, so the callback can come before or after the out
            // trigger.
            m_delayPlay.PlayAction(_play.fPlayTime, OnPlayEnd);
            m_delayOut.PlayAction(_play.fOutTime, PlayDoorOut);
        }

        void PlayDoorOut()
        {
            if (m_bIsPlaySound)
            {
                BonusSoundManager._instance.PlayDoorClose();
            }

            m_doorAni.SetTrigger(m_sOutTrigger);
        }

        void OnPlayEnd()
        {
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
        }

        /// <summary>
        /// Per-phase timing in the units DelayAction.PlayAction takes: fPlayTime schedules the end
        /// callback, fOutTime the out trigger.
        /// </summary>
        [System.Serializable]
        struct PlayInfo
        {
            public float fPlayTime;
            public float fOutTime;
        }

        public delegate void DelOnPlayEnd();
    }
}

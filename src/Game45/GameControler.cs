using System.Collections;
using System.Collections.Generic;
using Public;
using UnityEngine;
using Lobby;

namespace Game45
{
    /// <summary>
    /// Root of the rotate-pin grid game: sends a spin, turns the result packet (20) into the
    /// cascades of GameData, plays them on the grid one after the other, then the bonus plate
    /// steps, and ends by running the total score (onRunScoreEnd follows).
    /// </summary>
    public class GameControler : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public NormalGameMgr normalGame;
        public BonusPlate bonusGame;
        public MessageShower messageShower;
        public RateMachina rateMachina;
        public AudioClip[] m_AllSounds;
        public AudioSource rollingbg;

        public GameData m_GameData;
        private int m_iCascade;
        private int m_iBonusStep;
        private bool m_bPlaying;

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(buttonAct));
        }

        public AudioSource playSound(int index, bool loop)
        {
            if (m_AllSounds == null || index < 0 || index >= m_AllSounds.Length)
                return null;
            return SoundPlayer.PlaySound(m_AllSounds[index], loop);
        }

        /// <summary>
        /// The spin button: starts the grid and asks the server for a result; in the demo the
        /// tutorial (GameDemoTeach) is asked for its prepared result, which it hands to
        /// NetworkHandle.
        /// </summary>
        public void buttonAct()
        {
            if (m_bPlaying)
                return;
            m_bPlaying = true;
            normalGame.spinByOrder();
            if (!m_bIsDemo)
            {
                byte[] sendBuffer = new byte[] { 20 };
                ItemPanel.UseDockCard(ref sendBuffer);
                GameNetworkMgr.Current.Send(sendBuffer);
                BasicInfo.Money -= m_GameControl.totalBetValue;
            }
            else
                FindObjectOfType<GameDemo.GameDemoTeach>().SpinToPlayGame();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20)
                return;
            m_GameData = new GameData(data, m_GameControl.totalBetValue);
            m_iCascade = 0;
            m_iBonusStep = 0;
            showCascade();
            normalGame.stopAfter2Second(m_GameData.m_NormalGameData[0].m_GridIcon.ToArray());
        }

        private void showCascade()
        {
            rateMachina.setupRates(m_GameData.m_NormalGameData[m_iCascade].m_Ratio.ToArray());
            rateMachina.setupFlashFields(m_GameData.m_NormalGameData[m_iCascade].m_bIsRatio);
        }

        /// <summary>
        /// After a grid stop: exploded cells are refilled with the next cascade's icons; when no
        /// cascade is left the bonus steps are played, then the score.
        /// </summary>
        public void callBackNormalFrameAllStoped()
        {
            NormalGameData current = m_GameData.m_NormalGameData[m_iCascade];
            if (current.m_HasExplode && m_iCascade + 1 < m_GameData.m_NormalGameData.Count)
            {
                normalGame.fieldsPlayMovie(current.m_IsExplode);
                m_iCascade++;
                showCascade();
                normalGame.resetComplement();
                for (int i = 0; i < 19; i++)
                {
                    if (current.m_IsExplode[i])
                        normalGame.prepareBrowTheseLocation(i, m_GameData.m_NormalGameData[m_iCascade].m_GridIcon[i]);
                }
                normalGame.spinComplement();
                return;
            }
            if (m_GameData.hasBonus)
            {
                bonusGame.gameObject.SetActive(true);
                bonusGame.moveIn();
                StartCoroutine(playBonusWhenIn());
                return;
            }
            endRound();
        }

        /// <summary>
        /// The first bonus step waits for the plate to slide in (BonusPlate.Update moves it to 0);
        /// a step started at once would stop the slide and leave the plate out of view.
        /// </summary>
        private IEnumerator playBonusWhenIn()
        {
            yield return new WaitUntil(() => bonusGame.transform.localPosition.x <= 0);
            callBackBonusEnded();
        }

        /// <summary>
        /// Plays the next bonus step of all cascades; after the last one the plate leaves.
        /// </summary>
        public void callBackBonusEnded()
        {
            int step = 0;
            foreach (NormalGameData normal in m_GameData.m_NormalGameData)
            {
                foreach (BonusData bonus in normal.m_BonusData)
                {
                    if (step++ == m_iBonusStep)
                    {
                        m_iBonusStep++;
                        bonusGame.playOneScene(bonus.m_iOutSide, bonus.m_iInSide, bonus.m_iLevel);
                        return;
                    }
                }
            }
            bonusGame.moveOut();
            endRound();
        }

        private void endRound()
        {
            if (m_GameData.TotalScore > 0)
            {
                messageShower.showScore(m_GameData.TotalScore, false);
                m_GameControl.AddScore(m_GameData.TotalScore);
            }
            m_GameControl.RunScoreAfterFlash();
            m_bPlaying = false;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_bPlaying = false;
            normalGame.reset();
            bonusGame.reset();
        }

        public override void backToSelector()
        {
            m_bPlaying = false;
            normalGame.reset();
        }
    }
}

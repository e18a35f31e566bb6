/*
 * Drives the character's animations, with one TextureAnimation per eAnimationType and only the
 * current one's object active. initial wires finish callbacks so every animation but the looping
 * idle returns to idle when done. startGame also arms a counter in Update: on the 18th Update it
 * plays the hit-ground sound, then starts directly in bonus mode or sends the bet through
 * Game33Main. win alternates between an attack and a charged win using m_bWinAniFlag.
 */
using UnityEngine;

namespace Game33
{
	public class PoseidonAnimationControll : MonoBehaviour {
		public enum ePlayStyle
		{
			eOnce  = 0,					//播完就停
			eLoop,						//主題曲直接循環播完
            eReversOnce                 //反播 播完停
		};
		
		public enum eAnimationType 
		{
			eIdle = 0,					//狀態1 平常
			eStartGame,					//狀態2 開始遊戲
			eWin,						//狀態3 有結果
			eNGWin,						//狀態4 free game中有結果
			eBonusWin,					//狀態5 bonus game 有結果
			eEnterBonus,				//狀態6 進入動畫
		};

		public eAnimationType  m_AniType;			//当前动画
		
		/// <summary>
		/// Only the first six entries are read, one per eAnimationType.
		/// </summary>
		public GameObject[] m_goPoseidonAnimation = new GameObject[7];		//所有的動畫物件
		/// <summary>
		/// Sized from the last enum value plus one, giving six.
		/// </summary>
		TextureAnimation[] m_aniPoseidon = new TextureAnimation[(int) eAnimationType.eEnterBonus + 1];		//所有的動畫Class
        bool m_bIsPlayStartGame;
        int m_nTime;
        public Game33Main m_main;
        public bool m_bIsBonus;
        public bool m_bWinAniFlag;

        /// <summary>
        /// Must run before any playAnimation call, since it fills m_aniPoseidon and hides every
        /// animation object.
        /// </summary>
        public void initial(Game33Main gameMain) {
            m_main = gameMain;

            for (int i = 0; i < m_aniPoseidon.Length; i++)
            {
                m_aniPoseidon[i] = m_goPoseidonAnimation[i].GetComponent<TextureAnimation>();
                m_goPoseidonAnimation[i].SetActive(false);
            }
            // 設定全部的callback
            m_aniPoseidon[(int)eAnimationType.eIdle].m_FinishCallBack = onFinished;
            m_aniPoseidon[(int)eAnimationType.eStartGame].m_FinishCallBack = onStartGameFinished;
            m_aniPoseidon[(int)eAnimationType.eWin].m_FinishCallBack = onFinished;
            m_aniPoseidon[(int)eAnimationType.eNGWin].m_FinishCallBack = onFinished;
            m_aniPoseidon[(int)eAnimationType.eBonusWin].m_FinishCallBack = onFinished;
            m_aniPoseidon[(int)eAnimationType.eEnterBonus].m_FinishCallBack = onFinished;
        }

        void Update()
        {
            // Counts Update calls, not time. If the start animation finishes before 18 calls,
            // onStartGameFinished clears the flag and the bet or direct start never fires.
            if (m_bIsPlayStartGame) {
                m_nTime++;
                if (m_nTime == 18) {
                    m_main.playSound("posHitGround",  false);
                    if (m_bIsBonus) {
                        m_main.directStartGame();
                    }
                    else {
                        m_main.sendToServerBet();
                    }
                    m_bIsPlayStartGame = false;
                    m_nTime = 0;
                }
            }
        }

		/// <summary>
		/// Stops and hides the current animation before showing the new one; on the first call the
		/// current one is eIdle by default.
		/// </summary>
		public void playAnimation(eAnimationType type,ePlayStyle playStyle)
		{
			m_aniPoseidon[(int)m_AniType].stop();
			m_goPoseidonAnimation[(int)m_AniType].SetActive(false);
			m_AniType = type;
			m_goPoseidonAnimation[(int)m_AniType].SetActive(true);
			m_aniPoseidon[(int)m_AniType].play(playStyle);
		}

        void onFinished() {
            idle();
        }

        void onStartGameFinished()
        {
            m_nTime = 0;
            m_bIsPlayStartGame = false;
            idle();
        }

        public void idle() {
            playAnimation(eAnimationType.eIdle, ePlayStyle.eLoop);
        }

        public void startGame() {
            m_bIsPlayStartGame = true;
            playAnimation(eAnimationType.eStartGame, ePlayStyle.eOnce);
        }

        /// <summary>
        /// The flag toggles on each call. Example, outside bonus: three calls play attack, ngWin,
        /// then attack.
        /// </summary>
        public void win() {
            if (m_bWinAniFlag == false) {
               winAttack();
            }
            else {
                if (m_bIsBonus) {
                    bonusWin();
                }
                else {
                    ngWin();
                }
            }
            m_bWinAniFlag = !m_bWinAniFlag;
        }

        public void enterBonus() {
            m_main.playSound("bgStart",  false);
            playAnimation(eAnimationType.eEnterBonus, ePlayStyle.eOnce);
        }

        /// <summary>
        /// Plays the charged win without touching m_bWinAniFlag.
        /// </summary>
        public void win1() {
            if (m_bIsBonus) {
                bonusWin();
            }
            else {
                ngWin();
            }
        }

        public void bonusWin() {
            m_main.playSound("posCharge_0507",  false);
            m_main.playSound("posPowerMove", false);
            playAnimation(eAnimationType.eBonusWin, ePlayStyle.eOnce);
        }

        public void ngWin() {
            m_main.playSound("posCharge_0507", false);
            playAnimation(eAnimationType.eNGWin, ePlayStyle.eOnce);
        }

        /// <summary>
        /// In bonus mode the attack adds the power-move sound.
        /// </summary>
        public void winAttack() {
            m_main.playSound("posSlash", false);
            if (m_bIsBonus) {
                m_main.playSound("posPowerMove", false);
            }
            playAnimation(eAnimationType.eWin, ePlayStyle.eOnce);
        }
	}
}

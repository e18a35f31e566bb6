/*
 * Runs the bonus wheel sequence as a frame-counted state machine driven from Update, where each
 * phase ends either on a timer or on a callback from a child animator. Each round reads one packed
 * int from the award list at index 1 + m_BonusIconCount + BonusRound. The low four bits of that
 * int choose the award icon, and the bits above them multiply m_BetMoney for the payout. A round
 * goes from the wheel spin through the square icon animation, the award ball flight and the score
 * display, and then ScoreShowOver advances BonusRound. Collecting all six icons 0 to 5 leads to
 * free games, while an icon of 6 or more ends the bonus.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lanririo
{
	public class BonusMgr : MonoBehaviour
	{
		/// <summary>
		///     Bonus's step 
		/// </summary>
		public enum enumIBonusStep
		{
			STANDBY = 0,
			DELAYSTART = 1,
			ROTATING = 2,
			GET_AWARD = 3,
			GROWUP = 4,
			FOXGOD_DELAY_FREE = 5,
			FOXGOD_DELAY = 6,
		};
		/// <summary>
		/// Current phase. Update does nothing while it is STANDBY, so the machine only moves when a
		/// callback or SetNextRound sets another value.
		/// </summary>
		public enumIBonusStep m_eBonusStep;
		public FoxGodAnim m_FoxGodAnim;
		/// <summary>
		///     Bonus轉盤效果
		/// </summary>
		public BonusWheel m_BonusWheel;
        /// <summary>
        ///     Bonus中間粽球動畫處理
        /// </summary>
        public Bonus_ParablaAnim m_WinAward;
		/// <summary>
		///     Bonus 獲獎圖示動畫處理
		/// </summary>
		public MagnificationAnim m_MagnificationAnim;
        /// <summary>
        /// Bet amount stored by SetInitBonus. Each payout is this value times the high bits of the
        /// current award entry.
        /// </summary>
        private long m_BetMoney;
		/// <summary>
		///     當前的獎勵圖示
		/// </summary>
		private int m_CurrentAward = 0;
		/// <summary>
		///     獲得的獎勵類型，二進制00000000
		/// </summary>
		private int m_AwardGetCount = 0;
		/// <summary>
		///     獲獎次數記數
		/// </summary>
		private int BonusRound = 0;
        /// <summary>
        ///     法術陣雲霧特效
        /// </summary>
        public ParticleCtrl m_FX_Cloud;
        /// <summary>
        ///     法術陣光圈照射特效
        /// </summary>
        public ParticleCtrl m_FX_CircleLight;
        /// <summary>
        ///     我方手掌冒泡泡特效
        /// </summary>
        public ParticleCtrl m_FX_FoxGodHandMagic;
        /// <summary>
        ///     火炎獸手掌中心爆炸特效
        /// </summary>
        public GameObject m_FX_GetBoom;
		/// <summary>
		///     控制轉盤動畫結束後左方圖示動畫結束處理
		/// </summary>
		public ScaleAnim m_SA_Squeare;
        /// <summary>
        ///     法術陣的存在動畫
        /// </summary>
		public ScaleAnim m_SA_Circle;
        /// <summary>
        ///     銅板獎勵數量
        /// </summary>
        private int m_BonusIconCount = 0;
        /// <summary>
        ///     一般延遲計時器
        /// </summary>
        private int m_iTimer = 0;

		/// <summary>
		/// Packed award entries. SetInitBonus assigns the caller's list itself, not a copy. Slots
		/// before index 1 + m_BonusIconCount are never read here.
		/// </summary>
		private List<int> m_BonusAward = new List<int>();
		// Use this for initialization
		void Start ()
		{
			//設定Bonus轉盤中點結束
			m_BonusWheel.onBonusWheelOver = this.BonusWheelOver;
            //設定中間粽球動畫回呼
            m_WinAward.onAnimOver_GetAward = this.GetAwardAnimOver;
            //設定右邊轉換Icon數字動畫回呼
            m_MagnificationAnim.onChangeBeilu = this.BeiluChagneAnimOver;
            //設定符號方框動畫回呼
            m_SA_Squeare.onScaleAnimOver = this.TheSqueareAnimOver;
        }

        /// <summary>
        /// Each phase counts frames in m_iTimer, so its delays depend on frame rate rather than
        /// elapsed seconds. Every branch that leaves a phase resets m_iTimer to 0, so the next
        /// phase counts from zero.
        /// </summary>
        void Update()
        {
			if( m_eBonusStep == enumIBonusStep. STANDBY )
            {
				return;
			}
            if (m_eBonusStep == enumIBonusStep.DELAYSTART)
            {
                m_iTimer++;
                if (m_iTimer == 30)
                {
                    m_iTimer = 0;
                    m_eBonusStep = enumIBonusStep.ROTATING;
                    m_SA_Squeare.SetScaleAnimActive(true);
                    // The low nibble picks where the wheel stops. For example, entry 0x53 gives
                    // award 3, and the payout later uses multiplier 5 via >> 4.
                    m_CurrentAward = (m_BonusAward[1 + m_BonusIconCount + BonusRound]&0x0f);
                    m_BonusWheel.SetBonusWheel(true, m_CurrentAward);
                }
            }
            else if (m_eBonusStep == enumIBonusStep.ROTATING)
            {
                //鎖定轉出獎牌
                m_iTimer++;
                // After 60 spinning frames the wheel is told to stop. The machine then idles in
                // STANDBY until onBonusWheelOver, followed by the square animation's callback,
                // chooses the next phase.
                if (m_iTimer == 60)
                {
                    m_iTimer = 0;
                    m_eBonusStep = enumIBonusStep.STANDBY;
                    m_BonusWheel.SetBonusWheel(false);
                }
            }
            else if (m_eBonusStep == enumIBonusStep.GET_AWARD)
            {
                m_iTimer++;
                //只要有一項鐵定時回方法(m_CurrentAward == 6)即可，因為出現獎牌鐵定會開啟火炎獸
                if (m_iTimer == 15)
                {
                    // Frame 15 shows the burst and stops the fox god's movement. Two frames later
                    // the ball flight starts, and its completion callback GetAwardAnimOver
                    // continues the round.
                    m_FX_GetBoom.SetActive(true);
                    m_FoxGodAnim.SetFoxGod_Move(false);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(11);
                }
                else if (m_iTimer == 17)
                {
                    // SetGetAwardData must run before StartGetAward so that the first path, from
                    // the start point to the middle point, is loaded before the ball begins
                    // moving.
                    m_WinAward.SetGetAwardData(m_CurrentAward);
                    m_WinAward.StartGetAward();
                    m_iTimer = 0;
                    m_eBonusStep = enumIBonusStep.STANDBY;
                }
            }
            else if (m_eBonusStep == enumIBonusStep.FOXGOD_DELAY_FREE)
            {
                m_iTimer++;
                // Frame 55 starts the free-game transition animation. At frame 60 the effects shut
                // down and control passes to GameMain.
                if (m_iTimer == 55)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(16);
                    m_MagnificationAnim.SetIntoFreeGame();
                }
                else if (m_iTimer >= 60)
                {
                    m_iTimer = 0;
                    m_eBonusStep = enumIBonusStep.STANDBY;
                    m_FX_Cloud.SetParticleActive(false);
                    m_FX_CircleLight.SetParticleActive(false);
                    m_FX_FoxGodHandMagic.SetParticleActive(false);

                    GameMain.GetInstance.BonusGotoFreeGame(5);
                }
            }
            else if (m_eBonusStep == enumIBonusStep.FOXGOD_DELAY)
            {
                m_iTimer++;
                if (m_iTimer == 15)
                {
                    // Reached only when the wheel stopped on icon 6 or above. The music stops at
                    // frame 15 and the bonus ends at frame 70.
                    GameMain.GetInstance.m_SoundMgr.StopMusic(1);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(14);
                }
                else if (m_iTimer >= 70)
                {
                    m_iTimer = 0;
                    m_eBonusStep = enumIBonusStep.STANDBY;
                    m_FX_Cloud.SetParticleActive(false);
                    m_FX_CircleLight.SetParticleActive(false);
                    m_FX_FoxGodHandMagic.SetParticleActive(false);
                    m_MagnificationAnim.SetAward_FadeOut();
                    GameMain.GetInstance.BonusGameOver();
                }
            }
        }

        /// <summary>
        /// Prepares a new bonus without starting it. It resets the collected-icon mask and the
        /// round counter, stores the bet, shows the first round's icon and multiplier, and starts
        /// the looping effects. m_eBonusStep is left unchanged, so a round begins only when
        /// SetNextRound runs, which BeiluChagneAnimOver does on the onChangeBeilu callback. The
        /// list must hold an entry at index 1 + _BonusIconCount.
        /// </summary>
        public void SetInitBonus(List<int> _BonusAward = null, int _BonusIconCount = 0, long _BetMoney = 0L)
        {
            m_BonusAward = _BonusAward;
            m_BonusIconCount = _BonusIconCount;
            m_AwardGetCount = 0;
            BonusRound = 0;
            m_BetMoney = _BetMoney;
            if ((m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f) == 6)
            {
                // An entry whose low nibble is 6 has no multiplier shown. The display instead gets
                // icon 0 with a random value from 1 to 99, because the integer Random.Range
                // excludes its upper bound.
                m_MagnificationAnim.SetIconBeiluData(0, Random.Range(1,100));
            }
            else
            {
                m_MagnificationAnim.SetIconBeiluData(m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f, m_BonusAward[1 + m_BonusIconCount + BonusRound] >> 4);
            }
            m_MagnificationAnim.SetIconBeilu_Trans();
            m_FX_Cloud.SetParticleActive_Loop(true,true);
            m_FX_CircleLight.SetParticleActive_Loop(true, true);
            m_FX_FoxGodHandMagic.SetParticleActive_Loop(true, true);
            m_SA_Circle.SetScaleAnimActive(true);
        }

        public void SetNextRound()
        {
            m_eBonusStep = enumIBonusStep.DELAYSTART;
        }

        /// <summary>
        /// Repeats SetInitBonus's display and effect setup for the current round without resetting
        /// BonusRound, m_AwardGetCount or the bet, so the bonus continues from the round it had
        /// reached.
        /// </summary>
        public void FreeGameToBonus()
        {
            if ((m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f) == 6)
            {
                m_MagnificationAnim.SetIconBeiluData(0, Random.Range(1, 100));
            }
            else
            {
                m_MagnificationAnim.SetIconBeiluData(m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f, m_BonusAward[1 + m_BonusIconCount + BonusRound] >> 4);
            }
            m_MagnificationAnim.SetIconBeilu_Trans();

            m_FX_Cloud.SetParticleActive_Loop(true, true);
            m_FX_CircleLight.SetParticleActive_Loop(true, true);
            m_FX_FoxGodHandMagic.SetParticleActive_Loop(true, true);
            m_SA_Circle.SetScaleAnimActive(true);
        }

        /// <summary>
        /// The wheel calls this through onBonusWheelOver. It always asks the square icon animation
        /// to finish. For icon 6 it also winds down the circle and lets the looping particles end.
        /// </summary>
        private void BonusWheelOver()
        {
            m_SA_Squeare.SetReadyStop();
            if( m_CurrentAward == 6 )
            {
                m_SA_Circle.SetReadyStop();
                m_FX_Cloud.SetParticleLoop(false);
                m_FX_CircleLight.SetParticleLoop(false);
                m_FX_FoxGodHandMagic.SetParticleLoop(false);
            }
        }
        
        /// <summary>
        /// The square animation calls this through onScaleAnimOver, and it picks the next phase.
        /// Icons 0 to 5 are paid through GET_AWARD with the cast trigger. Any other icon goes to
        /// FOXGOD_DELAY, which ends the bonus.
        /// </summary>
        private void TheSqueareAnimOver()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(10);

            //依據選中的Bonus判斷判斷下個動作
            if (m_CurrentAward < 6)
            {                
                m_eBonusStep = enumIBonusStep.GET_AWARD;
                m_FoxGodAnim.SetFoxGodAnim_Trigger("IsCast");
            }
            else
            {
                m_eBonusStep = enumIBonusStep.FOXGOD_DELAY;
            }
        }
        /// <summary>
        ///     獎牌結束動畫結束回呼 
        /// </summary>
        private void GetAwardAnimOver()
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(12);

            m_MagnificationAnim.SetAwardAlpha(true,m_CurrentAward);
            if (m_CurrentAward == 0)//V8_V8_V8 出現火炎獸第一張牌7種獎勵方式 0 -> 2500
            {
                // m_AwardGetCount is a six-bit mask, with bit n set the first time icon n pays.
                // Each guard adds its bit only when that bit is clear, so a repeated icon never
                // carries into a higher bit. For example, icons 2, 2, 0 give 4, then 4, then 5.
                if ( (m_AwardGetCount & 0x1) == 0)
                {
                    m_AwardGetCount += 1;
                }
            }
            else if (m_CurrentAward == 1)//V8_V8 出現火炎獸第一張牌5種獎勵方式 1 -1000
            {
                if ((m_AwardGetCount & 0x2) == 0)
                {
                    m_AwardGetCount += 2;
                }
            }
            else if (m_CurrentAward == 2)//BAR_BAR 出現火炎獸第一張牌3種獎勵方式 2  5000
            {
                if ((m_AwardGetCount & 0x4) == 0)
                {
                    m_AwardGetCount += 4;
                }
            }
            else if (m_CurrentAward == 3)//7_7 出現火炎獸第一張牌1種獎勵方式 3 10000
            {
                if ((m_AwardGetCount & 0x8) == 0)
                {
                    m_AwardGetCount += 8;
                }
            }
            else if (m_CurrentAward == 4)//777 出現火炎獸第一張牌1種獎勵方式 4 100000
            {
                if ((m_AwardGetCount & 0x10) == 0)
                {
                    m_AwardGetCount += 16;
                }
            }
            else if (m_CurrentAward == 5)//777 出現火炎獸第一張牌1種獎項方式 5 1000000
            {
                if ((m_AwardGetCount & 0x20) == 0)
                {
                    m_AwardGetCount += 32;
                }
            }

            // The payout sent to the score display is m_BetMoney times (entry >> 4). With a bet of
            // 10 and entry 0x53, that is 10 * 5 = 50.
            m_FX_GetBoom.SetActive(false);
            m_FoxGodAnim.SetFoxGod_Move(true);
            //增加金幣到桌布
            GameMain.GetInstance.m_WordMgr.StartWordMgrAction("Show_Bonus_Score", -1, m_BetMoney * (m_BonusAward[1 + m_BonusIconCount + BonusRound] >> 4));
        }

        /// <summary>
        /// Acts only when _state is "Show_Bonus_Score" and ignores any other string. It credits the
        /// same payout shown earlier, then advances BonusRound so that later index reads refer to
        /// the next entry.
        /// </summary>
        public void ScoreShowOver(string _state)
        {
            if( _state == "Show_Bonus_Score")
            {
                m_WinAward.SetMagicBoomClose();
                // This must run before BonusRound++ so that the credited amount comes from the
                // same entry as the displayed amount.
                GameMain.GetInstance.AddScoreToCtrl(m_BetMoney * (m_BonusAward[1 + m_BonusIconCount + BonusRound] >> 4));

                BonusRound++;
                //如果是遞進模式中取到了777（64Bit）
                if ((m_AwardGetCount & 0x3F) == 0x3F)
                {
                    // With all six icons collected the mask is 0x3F. Incrementing it makes 0x40,
                    // whose low six bits are clear, so the mask test here fails until new icons
                    // are collected.
                    m_AwardGetCount++;
                    m_SA_Circle.SetReadyStop();
                    m_FX_Cloud.SetParticleLoop(false);
                    m_FX_CircleLight.SetParticleLoop(false);
                    m_FX_FoxGodHandMagic.SetParticleLoop(false);

                    m_eBonusStep = enumIBonusStep.FOXGOD_DELAY_FREE;
                }
                else
                {
                    // When not every icon is collected yet, the next entry's icon and multiplier
                    // are loaded into the display for the coming round.
                    if ((m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f) == 6)
                    {
                        m_MagnificationAnim.SetIconBeiluData(0, Random.Range(1, 100));
                    }
                    else
                    {
                        m_MagnificationAnim.SetIconBeiluData(m_BonusAward[1 + m_BonusIconCount + BonusRound] & 0x0f, m_BonusAward[1 + m_BonusIconCount + BonusRound] >> 4);
                    }
                    m_MagnificationAnim.SetIconBeilu_Trans();
                }
            }
        }

        public void SetFoxGodOpen(bool _Active)
        {
            m_FoxGodAnim.SetFoxGodAnim(_Active);
        }
        /// <summary>
		///     倍率轉換動畫結束回呼 
		/// </summary>
		private void BeiluChagneAnimOver()
        {
            // Start registers this as onChangeBeilu, so a round begins after the display has shown
            // the new icon and multiplier.
            SetNextRound();
        }

        /// <summary>
        /// Returns the visuals to idle: the display shows icon 0 with a random value from 1 to 99,
        /// and the fox god, particles, burst and award highlights are turned off. It does not touch
        /// m_eBonusStep, BonusRound or the mask, which SetInitBonus resets.
        /// </summary>
        public void ResetValue()
        {
            m_MagnificationAnim.SetIconBeiluData(0, Random.Range(1, 100));
            m_MagnificationAnim.SetIconBeilu();
            m_FoxGodAnim.SetFoxGodAnim(false);
            m_FX_Cloud.SetParticleActive(false);
            m_FX_CircleLight.SetParticleActive(false);
            m_FX_FoxGodHandMagic.SetParticleActive(false);
            m_FX_GetBoom.SetActive(false);
            m_MagnificationAnim.SetAwardAlpha(false, 0);
            m_MagnificationAnim.SetGetFreeGame(false);

            m_MagnificationAnim.CloseIntoFreeGame_Effect();
        }
    }
}

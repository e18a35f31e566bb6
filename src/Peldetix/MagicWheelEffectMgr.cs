/*
 * Drives the central wheel's display: six fire slots (m_MagicFires with matching m_FireCircles)
 * that fill as fires are collected, the wheel game start effect, the free-wild effect and the
 * clearing of all fires. Update runs timed sequences from m_eMagicWheelEffectStep and separately
 * runs ShowFreeWildEffect while m_ShowFreeWildEffect is set. A collection flows from
 * ShowMagicFire(count) to the collect animation, then to OnCollectAnimCallBack, which lights the
 * first new slot. ShowMagicFire() then lights the rest every 5 frames, and ShowMagicFireEndDelay
 * hides the circles. m_NowFireCount counts lit slots and m_TotalFireCount is the target, capped at
 * 6. Results leave through m_MagicWheelEffectEnd and calls to GameMain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Peldetix
{
    public class MagicWheelEffectMgr : MonoBehaviour
    {
        /// <summary>
        /// Receives "AddMagicFireEnd" when a collection finishes and "StartMagicGameEnd" when the
        /// first start animation ends.
        /// </summary>
        public delegate void m_delegate(string _state);
        public m_delegate m_MagicWheelEffectEnd;

        public enum enuMagicWheelEffectStep
        {
            Idle,
            ShowMagicFire,
            ShowMagicFireEndDelay,
            CloseAllFire,
        }

        public enuMagicWheelEffectStep m_eMagicWheelEffectStep;

        /// <summary>
        /// Slots 0-5, lit in order; m_FireCircles is indexed in step with this array, so it needs
        /// at least as many entries.
        /// </summary>
        public SpriteAnim[] m_MagicFires;

        public SpriteAnim[] m_FireCircles;

        public SpriteAnim m_CollectEffect;

        public SpriteAnim m_StartEffect; // 中央轉盤有一台固定機 起始效果

        public SpriteAnim_FreeWildEffect[] m_FreeWildEffect;


        public MagicWheelLight m_MagicWheelLight; // 魔法輪燈光效果

        public MagicWheelFireMgr m_MagicWheelFireMgr;

        public MagicWheelToBGFGEffect m_MagicWheelToBGFGEffect;


        List<int> m_FreeWildData;


        /// <summary>
        /// True from StartMagicGame until MagicLightReadyToBGFG; it decides whether the end of the
        /// start effect reports the game start or enters BGFG.
        /// </summary>
        bool m_isFirstStartMagicWheel;
        bool m_ShowFreeWildEffect;
        /// <summary>
        /// Cleared by a type 2 or 3 start and set by the first StartMagicGame_GetFreeWild. While
        /// false, the start-effect end runs the free-wild effect instead of calling CheckMagicGame.
        /// </summary>
        bool m_isGetFreeWildCallGameMain;

        /// <summary>
        /// Types 0/1 and 2/3 take separate paths in StartMagicGame and OnStartMagicGameEnd; any
        /// other value starts no animation.
        /// </summary>
        int m_MagicWheelType;

        public int m_NowFireCount;
        public int m_TotalFireCount;

        /// <summary>
        /// Handle to the sound started at free-wild tick 4, kept so StopNgWildSound can stop it.
        /// </summary>
        AudioSource m_ngWildSound;

        private int index_i;

        /// <summary>
        /// m_Tick times the step machine; m_Tick_FreeWild times the free-wild effect separately, so
        /// both can run at once.
        /// </summary>
        int m_Tick;
        int m_Tick_FreeWild;
      
        void Start()
        {
            // Wires each animation to its handler: the collect effect fills slots, the start
            // effect decides what follows the start, and both free-wild effects fire shots through
            // OnStartGetFreeWildFireShot.
            m_CollectEffect.m_SpriteAnimEnd = OnCollectAnimCallBack;
            m_CollectEffect.SetCallBackIndex(10);

            m_StartEffect.m_SpriteAnimEnd = OnStartMagicGameEnd;

            m_FreeWildEffect[0].m_SpriteAnimEnd_FreeWildEffect = OnStartGetFreeWildFireShot;
            m_FreeWildEffect[1].m_SpriteAnimEnd_FreeWildEffect = OnStartGetFreeWildFireShot;

            m_MagicWheelFireMgr.Init();
        }


        // Update is called once per frame
        void Update()
        {
            switch (m_eMagicWheelEffectStep)
            {
                case enuMagicWheelEffectStep.Idle:
                    break;
                case enuMagicWheelEffectStep.ShowMagicFire:
                    ShowMagicFire();
                    break;
                case enuMagicWheelEffectStep.ShowMagicFireEndDelay:
                    ShowMagicFireEndDelay();
                    break;
                case enuMagicWheelEffectStep.CloseAllFire:
                    CloseAllFire();
                    break;
            }

            // Runs outside the step switch, so the free-wild fade and a step sequence can advance
            // in the same frame.
            if (m_ShowFreeWildEffect)
            {
                ShowFreeWildEffect();
            }
        }

        #region ShowMagicFire

        /// <summary>
        /// Raises the target, capped at 6, and lets the collect animation's callback do the
        /// lighting. For example, with 4 lit and 3 received, the target becomes 6, the callback
        /// lights slot 5, and ShowMagicFire() lights slot 6.
        /// </summary>
        public void ShowMagicFire(int _FireCount)
        {
            GameMain.GetInstance.m_SoundMgr.PlaySound(12);
            m_TotalFireCount += _FireCount;

            if (m_TotalFireCount >= 6)
            {
                m_TotalFireCount = 6;
            }
            m_CollectEffect.StartAnim(false,true,true);
            m_CollectEffect.Alpha = 1.0f;

        }
        #endregion



        #region StartMagicGame

        /// <summary>
        /// Both type pairs play the same start effect with different callback indices, 51 for types
        /// 0/1 and 45 for types 2/3; types 2 and 3 also clear m_isGetFreeWildCallGameMain so the
        /// start end runs the free-wild effect.
        /// </summary>
        public void StartMagicGame(int _MagicWheelType)
        {
            m_MagicWheelType = _MagicWheelType;
            m_isFirstStartMagicWheel = true;
            GameMain.GetInstance.m_SoundMgr.PlaySound(17);
            if (m_MagicWheelType == 0 || m_MagicWheelType == 1)
            {
                m_StartEffect.SetCallBackIndex(51);
                m_StartEffect.m_MaxIndex = 62;
                m_StartEffect.StartAnim(false, true, true);
                m_StartEffect.Alpha = 1.0f;


            }
            else if (m_MagicWheelType == 2 || m_MagicWheelType == 3)
            {
                m_isGetFreeWildCallGameMain = false;

                m_StartEffect.SetCallBackIndex(45);
                m_StartEffect.m_MaxIndex = 62;
                m_StartEffect.StartAnim(false, true, true);
                m_StartEffect.Alpha = 1.0f;

               
            }

        }

        /// <summary>
        /// The first call after a type 2 or 3 start only sets the flag, and later calls also play a
        /// sound. With exactly three fires lit, the wheel light fades out as well.
        /// </summary>
        public void StartMagicGame_GetFreeWild()
        {
            if (m_isGetFreeWildCallGameMain)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(47);
            }
            m_isGetFreeWildCallGameMain = true;

            m_StartEffect.SetCallBackIndex(-1);
            m_StartEffect.m_MaxIndex = 62;
            m_StartEffect.StartAnim(false, true, true, 46);
            m_StartEffect.Alpha = 1.0f;

            if (m_NowFireCount == 3)
            {
                m_MagicWheelLight.FadeOutStopAnim();
            }

        }
        #endregion






        /// <summary>
        /// Zeroes the lit count at once, restarts all six circles and hands the fade to
        /// CloseAllFire, which clears m_TotalFireCount only at its tick 3.
        /// </summary>
        public void ClearMagicFire_StartLightFGBG()
        {
            m_NowFireCount = 0;
            m_MagicWheelToBGFGEffect.StartBGFGAnim();
            for (index_i = 0; index_i < 6; index_i++)
            {
                m_FireCircles[index_i].StartAnim(false, false, true);
                m_FireCircles[index_i].Alpha = 1.0f;
            }
            m_Tick = 0;
            m_eMagicWheelEffectStep = enuMagicWheelEffectStep.CloseAllFire;
        }



        /// <summary>
        /// Ends first-start mode. On the first entry it goes straight to GameMain; otherwise it
        /// replays the start effect, whose end now takes the BGFG branch of OnStartMagicGameEnd.
        /// </summary>
        public void MagicLightReadyToBGFG(bool _isFirstIntoBGFG)
        {
            m_isFirstStartMagicWheel = false;
            if (_isFirstIntoBGFG)
            {
                m_MagicWheelToBGFGEffect.StopBGFGAnim();
                GameMain.GetInstance.MagicWheelStartIntoBGFG();
            }
            else
            {
                m_StartEffect.SetCallBackIndex(51);
                m_StartEffect.m_MaxIndex = 62;
                m_StartEffect.StartAnim(false, true, true, 46);
                m_StartEffect.Alpha = 1.0f;
            }
            

         
        }

        /// <summary>
        /// Keeps the list for OnStartGetFreeWildFireShot. With six fires, effect 1 plays and both
        /// counts drop to 3; otherwise effect 0 plays, both counts drop to 0, the wild sound stops
        /// and GameMain is told the game is not ready.
        /// </summary>
        public void StartGetFreeWild(List<int> _FreeWildData)
        {
            m_FreeWildData = _FreeWildData;


            //--------------- ANIMATION -----------------

            if (m_NowFireCount == 6)
            {
                m_FreeWildEffect[1].ReadyToExplore();
                m_NowFireCount = 3;
                m_TotalFireCount = 3;
            }
            else
            {
                m_FreeWildEffect[0].ReadyToExplore();
                m_NowFireCount = 0;
                m_TotalFireCount = 0;
                StopNgWildSound();
                GameMain.GetInstance.SetReadyMagicGame(false);
            }
            //--------------- ANIMATION -----------------

        }

        #region ResetMagicWheelEffect
        public void ResetMagicWheelEffect()
        {

            // Returns every step and effect to idle and zeroes both counts without raising any
            // callback.
            m_eMagicWheelEffectStep = enuMagicWheelEffectStep.Idle;
            m_ShowFreeWildEffect = false;

            m_NowFireCount = 0;
            m_TotalFireCount = 0;
            for (index_i = 0; index_i < m_MagicFires.Length; index_i++)
            {
                m_MagicFires[index_i].StopAnim();
                m_MagicFires[index_i].Alpha = 0;
                m_FireCircles[index_i].StopAnim();
                m_FireCircles[index_i].Alpha = 0;


            }

            m_CollectEffect.StopAnim();
            m_CollectEffect.Alpha = 0;

            m_StartEffect.StopAnim();
            m_StartEffect.Alpha = 0;

            m_FreeWildEffect[0].StopAnim();
            m_FreeWildEffect[0].Alpha = 0;

            m_FreeWildEffect[1].StopAnim();
            m_FreeWildEffect[1].Alpha = 0;


            m_MagicWheelLight.ResetMagicWheelLight();
            m_MagicWheelToBGFGEffect.ResetBGFGEffect();

            
        }
        #endregion


        /// <summary>
        /// Clears the handle whether or not a sound was held, so repeated calls do nothing more.
        /// </summary>
        public void StopNgWildSound()
        {
            if (m_ngWildSound != null)
            {
                m_ngWildSound.Stop();
            }
            m_ngWildSound = null;
        }

        #region Delegate
        /// <summary>
        /// Lights the next slot. On reaching the target it reports, marks the game ready at 6 and
        /// waits in the end delay; otherwise the ShowMagicFire step lights the rest. With all six
        /// already lit, it only reports.
        /// </summary>
        private void OnCollectAnimCallBack()
        {
           
            if (m_NowFireCount < 6)
            {
                m_NowFireCount++;
                m_MagicFires[m_NowFireCount - 1].StartAnim(true, false, false);
                m_MagicFires[m_NowFireCount - 1].Alpha = 1.0f;
                m_FireCircles[m_NowFireCount - 1].StartAnim(false, false, true);
                m_FireCircles[m_NowFireCount - 1].Alpha = 1.0f;
                PlayMagicFireSound(m_NowFireCount);

                if (m_NowFireCount >= m_TotalFireCount)
                {
                   
                    if (m_NowFireCount == 6)
                    {
                        GameMain.GetInstance.SetReadyMagicGame(true);
                    }
                    if (m_MagicWheelEffectEnd != null)
                    {
                        m_MagicWheelEffectEnd("AddMagicFireEnd");
                    }

                    m_Tick = 0;
                    m_eMagicWheelEffectStep = enuMagicWheelEffectStep.ShowMagicFireEndDelay;

                }
                else
                {
                    m_Tick = 0;
                    m_eMagicWheelEffectStep = enuMagicWheelEffectStep.ShowMagicFire;

                }

                
               
            }
            else
            {
                if (m_NowFireCount == 6)
                {
                    GameMain.GetInstance.SetReadyMagicGame(true);
                }
                if (m_MagicWheelEffectEnd != null)
                {
                    m_MagicWheelEffectEnd("AddMagicFireEnd");
                }
            }
        }

        /// <summary>
        /// Before MagicLightReadyToBGFG, it reports the start and then calls CheckMagicGame, or for
        /// types 2/3 without a free-wild call it starts the free-wild timer. After that, it stops
        /// the BGFG animation and enters BGFG.
        /// </summary>
        private void OnStartMagicGameEnd()
        {
            if (m_isFirstStartMagicWheel)
            {
                if (m_MagicWheelEffectEnd != null)
                {
                    m_MagicWheelEffectEnd("StartMagicGameEnd");
                }
                if (m_MagicWheelType == 0 || m_MagicWheelType == 1)
                {
                    GameMain.GetInstance.CheckMagicGame();
                }
                else if (m_MagicWheelType == 2 || m_MagicWheelType == 3)
                {
                    if (m_isGetFreeWildCallGameMain == false)
                    {
                        m_Tick_FreeWild = 0;
                        m_ShowFreeWildEffect = true;
                    }
                    else
                    {
                        GameMain.GetInstance.CheckMagicGame();
                    }
                }
            }
            else
            {
                m_MagicWheelToBGFGEffect.StopBGFGAnim();
                GameMain.GetInstance.MagicWheelStartIntoBGFG();
            }
           
            
            
        }

        /// <summary>
        /// _AnimIndex comes from the free-wild effect and picks the wheel point the fires leave
        /// from.
        /// </summary>
        private void OnStartGetFreeWildFireShot(int _AnimIndex)
        {
            //-------------- SOUND ------------------
            GameMain.GetInstance.m_SoundMgr.PlaySound(20);
            //-------------- SOUND ------------------



            m_MagicWheelFireMgr.ShowFireToSlot(m_FreeWildData, _AnimIndex);
        }
        #endregion


        /// <summary>
        /// Counts 1 to 3 share one sound, and 4, 5 and 6 each have their own; 0 or negative values
        /// also take the first branch, and values above 6 play nothing.
        /// </summary>
        private void PlayMagicFireSound(int _nowFireCount)
        {
            if (_nowFireCount < 4)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(13);
            }
            else if (_nowFireCount == 4)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(14);
            }
            else if (_nowFireCount == 5)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(15);
            }
            else if (_nowFireCount == 6)
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(16);
            }

        }


        /// <summary>
        /// Every 5th frame lights the next slot until the lit count equals the target; m_Tick is
        /// already 0 on that frame, so the end delay counts from zero.
        /// </summary>
        private void ShowMagicFire()
        {

            m_Tick++;
            if (m_Tick >= 5)
            {
                m_Tick = 0;
                m_NowFireCount++;
                m_MagicFires[m_NowFireCount-1].StartAnim(true, false, false);
                m_MagicFires[m_NowFireCount-1].Alpha = 1.0f;
                m_FireCircles[m_NowFireCount - 1].StartAnim(false, false, true);
                m_FireCircles[m_NowFireCount - 1].Alpha = 1.0f;
                PlayMagicFireSound(m_NowFireCount);

                if (m_NowFireCount == m_TotalFireCount)
                {

                    
                    m_eMagicWheelEffectStep = enuMagicWheelEffectStep.ShowMagicFireEndDelay;

                    if (m_NowFireCount == 6)
                    {
                        GameMain.GetInstance.SetReadyMagicGame(true);
                    }
                    if (m_MagicWheelEffectEnd != null)
                    {
                        m_MagicWheelEffectEnd("AddMagicFireEnd");
                    }
                }

            }

        }



        /// <summary>
        /// 15 frames after the last slot lights, hides every circle while the fires stay lit.
        /// </summary>
        private void ShowMagicFireEndDelay()
        {
            m_Tick++;

            if (m_Tick >= 15)
            {
                m_Tick = 0;

                for (index_i = 0; index_i < m_MagicFires.Length; index_i++)
                {
                   
                    m_FireCircles[index_i].StopAnim();
                    m_FireCircles[index_i].Alpha = 0;
                }
                m_eMagicWheelEffectStep = enuMagicWheelEffectStep.Idle;
            }
        }



        /// <summary>
        /// Tick 4 starts the sound, the wheel light and effect 0, and tick 15 starts effect 1.
        /// Ticks 4-27 fade slots 0 to 5 in turn, four frames each at 0.25, so a slot at alpha 1
        /// reaches 0. Tick 28 stops all six slots and ends the effect.
        /// </summary>
        private void ShowFreeWildEffect()
        {
            m_Tick_FreeWild++;

            switch (m_Tick_FreeWild)
            {
                case 4:
                   
                    m_ngWildSound = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(19);
           
                    m_MagicWheelLight.StartAnim();

                    m_FreeWildEffect[0].StartAnim();
                    
                    m_FreeWildEffect[0].Alpha = 1.0f;
                    break;
                case 15:
                    m_FreeWildEffect[1].StartAnim();
                    
                    m_FreeWildEffect[1].Alpha = 1.0f;
                    break;
            }

            if (m_Tick_FreeWild >= 4 && m_Tick_FreeWild < 8)
            {
                m_MagicFires[0].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild >= 8 && m_Tick_FreeWild < 12)
            {
                m_MagicFires[1].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild >= 12 && m_Tick_FreeWild < 16)
            {
                m_MagicFires[2].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild >= 16 && m_Tick_FreeWild < 20)
            {
                m_MagicFires[3].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild >= 20 && m_Tick_FreeWild < 24)
            {
                m_MagicFires[4].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild >= 24 && m_Tick_FreeWild < 28)
            {
                m_MagicFires[5].Alpha -= 0.25f;
            }
            else if (m_Tick_FreeWild == 28)
            {
                m_Tick_FreeWild = 0;
                m_ShowFreeWildEffect = false;
                for (index_i = 0; index_i < 6; index_i++)
                {
                    m_MagicFires[index_i].StopAnim();
                    m_MagicFires[index_i].Alpha = 0;
                }

            }
        }

        /// <summary>
        /// Ticks 1-2 dim every fire by 0.35, from 1.0 to 0.3. Tick 3 stops the fires and zeroes the
        /// target, and tick 18 hides the circles and returns to Idle.
        /// </summary>
        private void CloseAllFire()
        {
            m_Tick++;

            if (m_Tick < 3)
            {
                for (index_i = 0; index_i < 6; index_i++)
                {
                    
                    m_MagicFires[index_i].Alpha -= 0.35f;


                }
            }
            else if (m_Tick == 3)
            {
                for (index_i = 0; index_i < 6; index_i++)
                {
                    m_MagicFires[index_i].StopAnim();
                    m_MagicFires[index_i].Alpha = 0f;

                }
                m_TotalFireCount = 0;
            }
            else if (m_Tick == 18)
            {
                m_Tick = 0;
                m_eMagicWheelEffectStep = enuMagicWheelEffectStep.Idle;
                for (index_i = 0; index_i < 6; index_i++)
                {
                    
                    m_FireCircles[index_i].StopAnim();
                    m_FireCircles[index_i].Alpha = 0;

                }
            }
        }

    }
}

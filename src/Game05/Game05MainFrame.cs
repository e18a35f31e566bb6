/*
 * Forwards spin commands from the game to Game05FrameMachine, reached through a lazily found
 * static instance, and owns the looping roll sound. start0 starts the sound and launches the
 * cells. SetFrameMachinaResult passes the server result on, then times the stop controls with a
 * coroutine. The stop methods halt all cells or one column and tell Game05Main to turn the
 * matching stop control off. The roll sound is stopped here or by the machine once every cell is
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// Slot滚动主要功能
    /// </summary>
    public class Game05MainFrame : MonoBehaviour
    {
        private static Game05MainFrame instance = null;
        //老虎機組件
        public Game05FrameMachine frameMachina;
        //Slot滾筒聲音
        private AudioSource slotRollSound;
        //是否停子所有Slot
        private bool isSlotTriggerStopAll;
        public static Game05MainFrame GetInstance
        {
            get
            {
                if (instance == null)
                {
                    Game05MainFrame t = FindObjectOfType(typeof(Game05MainFrame)) as Game05MainFrame;
                    if (t != null)
                        instance = t;
                }
                return instance;
            }
        }

        /// <summary>
        /// 設定老虎機結果
        /// </summary>
        /// <param name="mainResult"></param>
        public void SetFrameMachinaResult(int[] mainResult)
        {
            frameMachina.SetResult(mainResult);
            StartCoroutine(SetHandAni());
        }
        
           

       
       
        // 以不同方式跑起來
        public void start1(int[] _mainResult)
        {
            // The result argument is not read, and start(1) puts the machine in a state that
            // launches no cells.
            frameMachina.start(1);
        }

        /// <summary>
        /// 開始
        /// </summary>
        public void start0()
        {
            //播放快輪specialGameStart3聲音
            slotRollSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(20), true,SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            frameMachina.start(0);
        }

        /// <summary>
        /// 停止所有Slot
        /// </summary>
        public void stopAll()
        {
            // The cells stop only after the 0.03 s wait in WaitStop, while the stop control and
            // roll sound are turned off at once; WaitStop turns the control off again after
            // stopping.
            StartCoroutine(WaitStop());
            Game05Main.GetInstance.SetStopActive(false, -1);
            StopSlotRollSound();
        }

        IEnumerator WaitStop()
        {
            yield return new WaitForSeconds(0.03f);
            frameMachina.stopAll();
            Game05Main.GetInstance.SetStopActive(false, -1);
        }
        /// <summary>
        /// 停止第0列Slot
        /// </summary>
        public void stop0()
        {
            SoundManager.GetInstance.PlayOnce(6);
            frameMachina.stopLine(0);
            Game05Main.GetInstance.SetStopActive(false, 0);
        }
        /// <summary>
        /// 停止第1列Slot
        /// </summary>
        public void stop1()
        {
            SoundManager.GetInstance.PlayOnce(6);
            frameMachina.stopLine(1);
            Game05Main.GetInstance.SetStopActive(false, 1);
            SoundManager.GetInstance.PlayOnce(21);
        }
        /// <summary>
        /// 停止第2列Slot
        /// </summary>
        public void stop2()
        {
            SoundManager.GetInstance.PlayOnce(6);
            frameMachina.stopLine(2);
            Game05Main.GetInstance.SetStopActive(false, 2);
            SoundManager.GetInstance.PlayOnce(21);
        }
        /// <summary>
        /// 停止第3列Slot
        /// </summary>
        public void stop3()
        {
            SoundManager.GetInstance.PlayOnce(6);
            frameMachina.stopLine(3);
            Game05Main.GetInstance.SetStopActive(false, 3);
            SoundManager.GetInstance.PlayOnce(21);
        }
        /// <summary>
        /// 停止第4列Slot
        /// </summary>
        public void stop4()
        {
            SoundManager.GetInstance.PlayOnce(6);
            frameMachina.stopLine(4);
            Game05Main.GetInstance.SetStopActive(false, 4);
            SoundManager.GetInstance.PlayOnce(21);
        }

        public bool GetSlotTriggerStopAll()
        {
            return isSlotTriggerStopAll;
        }

        public void SetSlotTriggerStopAll(bool isTrigger)
        {
            isSlotTriggerStopAll = isTrigger;
        }

        /// <summary>
        /// 設定停止後動畫
        /// </summary>
        public void SetItemInit()
        {
            frameMachina.SetItemInit();
        }
        /// <summary>
        /// 設定手拉霸動畫時間
        /// </summary>
        IEnumerator SetHandAni()
        {
            // The stop controls appear 1.2 s after the result arrives, and the stop animation is
            // turned off 1.0 s after that.
            yield return new WaitForSeconds(1.2f);
            Game05Main.GetInstance.SetStopActive(true, -1);
            Game05Main.GetInstance.ChangeButton();
            yield return new  WaitForSeconds(1.0f);
            Game05Main.GetInstance.SetStopAni(false);
        }
        /// <summary>
        /// 停止Slot滾動Sound
        /// </summary>
        public void StopSlotRollSound()
        {
            // The reference is cleared after stopping, so calling this again from stopAll, jobDone
            // or OnDestroy does nothing.
            if (slotRollSound != null)
            {
                slotRollSound.Stop();
                slotRollSound = null;
            }
        }

        public void Reset()
        {
            frameMachina.Reset();
        }

        void OnDestroy()
        {
            // Clearing the static makes GetInstance search the scene again once this object is
            // gone.
            instance = null;
            StopSlotRollSound();
        }
    }
}

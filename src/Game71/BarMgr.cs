/*
 * Coordinates a row of slot reels and their matching animated icon overlays. Init wires each
 * SlotBarUnit with its index and two callbacks. run and the delayed stop start or halt the reels
 * one after another at DelaySpeed intervals. setBarAnswer gives each reel and overlay its final
 * icon, and finishAni raises the caller's callback once every reel reports idle. showIconAni and
 * closeIconAni swap each reel's centre sprite for the animated overlays and back, and a reel
 * entering SHOCK plays the STOP sound.
 */
using UnityEngine;
using System.Collections;

namespace Game71
{
    public class BarMgr : MonoBehaviour
    {
        public delegate void AniEndCallBack();


        /// <summary>
        /// Gap in seconds between successive reels; with four reels, for example, the last starts
        /// 0.45 s after the first.
        /// </summary>
        private float DelaySpeed = 0.15f;
        
        [SerializeField]
        private Public.SlotBarUnit[] BarUnits;
        [SerializeField]
        private BarAniUnit[] BarAniUnits;
        [SerializeField]
        private UIAtlas BarAtlas;
        [SerializeField]
        private GameObject Mask;
        private SoundMgr SoundMgr;

        private AniEndCallBack CallBack;

        public void Init(SoundMgr SoundMgr)
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                this.BarUnits[i].SpriteSpace      = 80.0f;
                this.BarUnits[i].CanRepeatIcon    = false;
                this.BarUnits[i].setAtlas(this.BarAtlas);
                // The index lets a reel identify itself in the finishAni and onBarTypeChange
                // callbacks.
                this.BarUnits[i].setUnitIndex(i);
                this.BarUnits[i].setAniEndCallBack(this.finishAni);
                this.BarUnits[i].setIconKindCount(0, 7);
                this.BarUnits[i].setChangeBarTypeCallBack(this.onBarTypeChange);
            }

            if (this.BarAniUnits != null)
            {
                for (int i = 0; i < this.BarAniUnits.Length; i++)
                {
                    this.BarAniUnits[i].init();
                }
            }

            if (this.Mask != null)
            {
                this.Mask.SetActive(false);
            }

            this.SoundMgr = SoundMgr;
        }

        public void setInitIconIndex(int[] IconsIndex)
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                // IconsIndex needs at least one entry per reel.
                this.BarUnits[i].setInitIconsSpriteIndex(IconsIndex[i]);
            }
        }

        public void run()
        {
            this.StartCoroutine(this.delayToRunBar());
        }

        IEnumerator delayToRunBar()
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                this.BarUnits[i].run();

                yield return new WaitForSeconds(DelaySpeed);
            }
        }

        public void setBarAnswer(GameAniFormat.BarFormat format)
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                // Each reel stops on a single icon, so it gets a one-element array;
                // format.IconsIndex must cover every reel and every overlay, and overlay i shows
                // the same icon as reel i.
                this.BarUnits[i].setEndIconsSpriteIndex(new int[]{format.IconsIndex[i]});
            }

            for (int i = 0; i < this.BarAniUnits.Length; i++)
            {
                this.BarAniUnits[i].BarIconIndex = format.IconsIndex[i];
            }
        }

        public void stopBar(int index)
        {
            // Out-of-range indices, too large or negative, are ignored instead of throwing.
            if (this.BarUnits.Length <= index) 
            {
                return;
            }

            if (index < 0)
            {
                return;
            }

            this.BarUnits[index].stop();
        }

        public void stopAllBar(bool isRightNow)
        {
            if (isRightNow)
            {
                for (int i = 0; i < this.BarUnits.Length; i++)
                {
                    this.BarUnits[i].stop();
                }
            }
            else
            {
                // Stops reel 0 at once and each following reel DelaySpeed seconds after the
                // previous one.
                Coroutine c = StartCoroutine(this.delayToStopBar());
            }
        }

        IEnumerator delayToStopBar()
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                this.BarUnits[i].stop();

                yield return new WaitForSeconds(DelaySpeed);
            }
        }

        public void setAniCallBack(AniEndCallBack callback)
        {
            this.CallBack = callback;
        }

        private void finishAni(int UnitIndex)
        {
            // Every reel calls this when its animation ends; only the call that finds all reels
            // idle invokes the callback, so earlier finishers do nothing.
            if (this.checkIsAllAniFinish())
            {
                if (this.CallBack != null)
                {
                    CallBack();
                }
            }
        }

        /// <summary>
        /// Returns true for an empty reel array, unlike checkIsAllBarIdle, which returns false in
        /// that case.
        /// </summary>
        public bool checkIsAllAniFinish()
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                if (this.BarUnits[i].IsIdle == false)
                {
                    return false;
                }
            }

            return true;
        }

        public bool checkIsAllBarRunning()
        {
            // Starts false and stops at the first reel that is not running, so the result is true
            // only if every reel is running, and false when there are no reels.
            bool isRunning = false;

            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                isRunning = this.BarUnits[i].IsRunning;
                if (isRunning == false)
                {
                    break;
                }
            }

            return isRunning;
        }

        public bool checkIsAllBarIdle()
        {
            bool result = false;

            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                result = this.BarUnits[i].IsIdle;
                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        public void showIconAni()
        {
            this.changeBarEnable(true);

            for (int i = 0; i < this.BarAniUnits.Length; i++)
            {
                this.BarAniUnits[i].show();
            }
        }

        public void closeIconAni()
        {
            this.changeBarEnable(false);

            for (int i = 0; i < this.BarAniUnits.Length; i++)
            {
                this.BarAniUnits[i].close();
            }
        }

        private void changeBarEnable(bool isAniBar)
        {
            for (int i = 0; i < this.BarUnits.Length; i++)
            {
                // The static centre sprite is hidden while the overlays show and restored when
                // they close.
                this.BarUnits[i].setCenterSpriteActive(!isAniBar);
            }

            for (int i = 0; i < this.BarAniUnits.Length; i++)
            {
                this.BarAniUnits[i].gameObject.SetActive(isAniBar);
            }
        }

        private void onBarTypeChange(int UnitIndex, Public.SlotBarUnit.BarType type)
        {
            // Other bar type changes play no sound.
            if (type == Public.SlotBarUnit.BarType.SHOCK)
            {
                this.SoundMgr.PlaySound(SoundMgr.SoundType.STOP);
            }
        }
    }
}

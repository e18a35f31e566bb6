/*
 * Drives the bonus-stage animations: four chest animators, four lock shines, twelve icon
 * animators, twelve red lock-key glows, and twelve smoke effects. Start builds the frame-name
 * arrays, finds each child by a fixed hierarchy path and sets up its animator stopped. The owner
 * must call tick() each frame; it advances every animator together while the shared m_bPlay flag
 * is set. Most Play methods set that flag and most Stop methods clear it, so stopping any one
 * group also stops ticking all the others. Box-related calls pass their slot index through
 * getNowChange before using it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torvarex
{
    public class CBonusIconAni : MonoBehaviour
    {
        /// <summary>
        /// One flag for every group; tick() does nothing while it is false, whatever each
        /// animator's own state is.
        /// </summary>
        private bool m_bPlay = false;

        private List<string[]> m_listPicName;
        private CAnimate[] m_Ani;
        private CAnimate[] m_aryLockShine;
        private CAnimate[] m_LockKey;
        private CBonusKeyAlpha keyWidget;
        private List<string[]> boxNameList;
        private List<string[]> winsdowNameList;
        public CBoxAni[] boxAni;
        private UIWidget[] m_arySmoke;
        private UISprite[] m_boxSprite;
        private CBonusKeyAlpha[] m_aryBonusKeyAlpha;
        /// <summary>
        /// Loop counter shared by the two loops in tick().
        /// </summary>
        private int iTick;

        void Start()
        {
            // box
            m_boxSprite = new UISprite[4];
            for (int i = 0; i < 4; i++)
            {
                // Index i must have a child named box0 to box3 under dragon_fall/gold_box, or
                // GetComponent is called on null.
                m_boxSprite[i] = this.transform.Find("dragon_fall/gold_box/box" + i).GetComponent<UISprite>();
            }

            // small box
            boxNameList = new List<string[]>();
            List<string> s_pic = new List<string>() { "7", "5", "6", "8", "7", "5", "6", "8" };

            for (int j = 0; j < 4; j++)
            {
                string[] s_box = new string[30];
                for (int i = 0; i < 30; i++)
                {
                    // For j = 0 this gives bonus_props_7_b_00 to bonus_props_7_b_29. Only the
                    // first four entries of s_pic are read.
                    s_box[i] = "bonus_props_" + s_pic[j] + "_b_" + i.ToString("00");
                }
                boxNameList.Add(s_box);
            }

            // box ani init
            for (int i = 0; i < 4; i++)
            {
                // boxAni is assigned in the Inspector and needs at least four entries. Each
                // CBoxAni gets its frame list here, before tick() can reach it.
                boxAni[i].initStart(boxNameList[i]);
            }

            // IconAni
            m_listPicName = new List<string[]>();
            // m_listPicName[k] holds the 30 frames for prefix k, so setIconList uses values 0 to 3
            // as indexes into it.
            string[] pic_pre = { "bonus_props_1_", "bonus_props_2_", "bonus_props_3_", "bonus_props_4_" };

            for (int i = 0; i < 4; i++){
                string[] arypic = new string[30];
                for (var j = 0; j < arypic.Length; j++){
                    var picName = (pic_pre[i] + j.ToString("00"));
                    if(picName != null){
                        arypic[j] = picName;
                    }
                }
                m_listPicName.Add(arypic);
            }
            m_Ani = new CAnimate[12];
            for (int i = 0; i < 12; i++)
            {
                UISprite sprite = this.transform.Find("IconAni/Sprite" + i.ToString()).GetComponent<UISprite>();
                m_Ani[i] = sprite.GetComponent<CAnimate>();
                m_Ani[i].setInitAnimate(sprite, true, i, 2f, 30, false);
                // Every icon starts on set 0 until setIconList assigns a different set.
                m_Ani[i].setPicStr(m_listPicName[0], true, false, true);
                m_Ani[i].stop();
            }

            // IconLock
            m_LockKey = new CAnimate[12];
            m_aryBonusKeyAlpha = new CBonusKeyAlpha[12];
            string[] keyPic = new string[30];
            for (int i = 0; i < 30; i++)
            {
                keyPic[i] = ("bonus_locking_red_glow_" + i.ToString("00"));
            }
            for (int i = 0; i < 12; i++)
            {
                // The sprite sits one level below its LockKey node. The CBonusKeyAlpha on that
                // node is reset to alpha 0, so the glow stays hidden until PlayLockRed fades it
                // in.
                UISprite sprite = this.transform.Find("IconLock/LockKey" + i.ToString() + "/Sprite" + i.ToString()).GetComponent<UISprite>();
                m_aryBonusKeyAlpha[i] = this.transform.Find("IconLock/LockKey" + i.ToString()).GetComponent<CBonusKeyAlpha>();
                m_aryBonusKeyAlpha[i].reset();
                m_LockKey[i] = sprite.GetComponent<CAnimate>();
                m_LockKey[i].setInitAnimate(sprite, true, i, 2f, 30, false);
                m_LockKey[i].setPicStr(keyPic, true, false, true);
                m_LockKey[i].stop();
            }

            // The IconLock parent has its own CBonusKeyAlpha, which fades all keys as a group
            // through setkeyWidgetAlpha1 and setkeyWidgetFadeOut.
            keyWidget = this.transform.Find("IconLock").GetComponent<CBonusKeyAlpha>();

            // lock
            string[] s_lock = new string[15];
            for (int i = 0; i < 15; i++)
            {
                s_lock[i] = "BG_06_a_" + i.ToString("00");
            }

            m_aryLockShine = new CAnimate[4];
            for (int j = 0; j < 4; j++)
            {
                UISprite sprite = this.transform.Find("Lock/lock" + j + "/shine" + j).GetComponent<UISprite>();
                m_aryLockShine[j] = sprite.GetComponent<CAnimate>();
                // The shine uses 15 frames, not the 30 the other animators use.
                m_aryLockShine[j].setInitAnimate(sprite, false, j, 2f, 15, false);
                m_aryLockShine[j].setPicStr(s_lock, true, false, true);
                m_aryLockShine[j].stop();
            }

            m_arySmoke = new UIWidget[12];
            for (int i = 0; i < 12; i++)
            {
                m_arySmoke[i] = this.transform.Find("IconSmoke/fx_bonus_icon_smoke" + i).GetComponent<UIWidget>();
                // Smoke objects start inactive; PlayIconSmoke switches them on one at a time.
                m_arySmoke[i].gameObject.SetActive(false);
            }

            winsdowNameList = new List<string[]>();
            for (int i = 1; i < 5; i++)
            {
                string[] s_window = new string[30];
                for (int j = 0; j < 30; j++)
                {
                    s_window[j] = "window_lock_" + i.ToString("00") + "_" + j.ToString("00");
                }
                winsdowNameList.Add(s_window);
            }
        }

        public void tick()
        {
            if (m_bPlay)
            {
                iTick = 0;
                // The first loop covers the four chest and shine slots and the second the twelve
                // icon and key slots, so each array must be at least that long.
                while (iTick < 4)
                {
                    boxAni[iTick].tick();
                    m_aryLockShine[iTick].tick();
                    iTick++;
                }
                iTick = 0;
                while (iTick < 12)
                {
                    m_Ani[iTick].tick();
                    m_LockKey[iTick].tick();
                    iTick++;
                }
            }
        }

        /// <summary>
        /// Maps a caller's box index to a slot in boxAni and m_boxSprite: 3 goes to 1, 2 stays 2, 1
        /// goes to 0, 0 goes to 3. Any other value comes back unchanged and then indexes the arrays
        /// as it is.
        /// </summary>
        private int getNowChange(int index)
        {
            int newIndex = index;
            switch (newIndex)
            {
                case 3:
                    newIndex = 1;
                    break;
                case 2:
                    newIndex = 2;
                    break;

                case 1:
                    newIndex = 0;
                    break;

                case 0:
                    newIndex = 3;
                    break;
            }
            return newIndex;
        }

        #region ---------------box ani---------------

        public void PlaySmallBox(int index)
        {
            boxAni[getNowChange(index)].SmallPlay();
            m_bPlay = true;
        }
        /// <summary>
        /// Same as PlaySmallBox, except the chest later shows the big shine instead of the small
        /// one.
        /// </summary>
        public void PlayBigBox(int index)
        {
            boxAni[getNowChange(index)].BigPlay();
            m_bPlay = true;
        }

        public void StopBox(int index)
        {
            // Clears m_bPlay as well, so the icon, key and shine animators also stop advancing
            // until something plays again.
            boxAni[getNowChange(index)].Stop();
            m_bPlay = false;
        }

        #endregion

        #region ---------------1090 box ani---------------

        public void PlayBoxShake(int index)
        {
            int i = getNowChange(index);
            // Hides the mapped chest sprite. Unlike its name suggests, no animation starts here;
            // only the tick flag is set.
            m_boxSprite[i].gameObject.SetActive(false);
            m_bPlay = true;
        }
        // 單一箱子
        public void CloseBox(int index)
        {
            m_boxSprite[index].gameObject.SetActive(false);
        }

        public void OpenBox()
        {
            for (int i = 0; i < m_boxSprite.Length; i++)
            {
                m_boxSprite[i].gameObject.SetActive(true);
            }
        }

        public void StopBoxShake()
        {
            for (int i = 0; i < m_boxSprite.Length; i++)
            {
                m_boxSprite[i].gameObject.SetActive(true);
            }
            // Shows all four chest sprites again, as OpenBox does, and also stops ticking.
            m_bPlay = false;
        }

        #endregion

        #region ---------------icon ani---------------

        /// <summary>
        /// Needs at least 12 values. The value 10 keeps that icon's current frames; any other value
        /// selects the frame set from Start, so it must be 0 to 3.
        /// </summary>
        public void setIconList(List<int> ary)
        {
            for (int i = 0; i < 12; i++)
            {
                if (ary[i] != 10)
                {
                    m_Ani[i].setPicStr(m_listPicName[ary[i]], true, false, true);
                }
            }
        }

        /// <summary>
        /// Plays only the flagged icons of the 12 and leaves the rest as they are. When bOver is
        /// true, no sound plays. Otherwise sound 18 plays if bLock is set, and sound 2 if it is
        /// not.
        /// </summary>
        public void setAniPlay(List<bool> ary, bool bOver = false, bool bLock = false)
        {
            for (int i = 0; i < 12; i++)
            {
                if (ary[i])
                {
                    m_Ani[i].play();
                }
            }
            m_bPlay = true;
            if (!bOver && !bLock)
            {
                SoundManager.GetInstance.PlayFxSound(2);
            }

            if (!bOver && bLock)
            {
                SoundManager.GetInstance.PlayFxSound(18);
            }
        }

        /// <summary>
        /// Plays sound 18 at most once, for the first slot that is flagged in aryB and has the
        /// value 2 in ary; if no slot matches, nothing plays.
        /// </summary>
        public void setKeySound(List<int> ary, List<bool> aryB)
        {
            for (int i = 0; i < 12; i++)
            {
                if (aryB[i])
                {
                    if (ary[i] == 2)
                    {
                        SoundManager.GetInstance.PlayFxSound(18);
                        break;
                    }
                }
            }
        }

        public void stopAni()
        {
            m_bPlay = false;
            for (int i = 0; i < 12; i++)
            {
                m_Ani[i].stop();
            }
        }

        #endregion

        #region ---------------lock ani---------------

        public void PlayLockShine(int index)
        {
            m_aryLockShine[index].play();
            m_bPlay = true;
        }
        public void StopLockShine(int index)
        {
            m_aryLockShine[index].stop();
        }
        #endregion

        #region ---------------locking red glow---------------

        public void PlayLockRed(List<bool> ary)
        {
            // The parent key widget goes to full alpha first, so each key's own fade-in is what
            // shows.
            keyWidget.setAlpha1();
            for (int i = 0; i < m_LockKey.Length; i++)
            {
                if (ary[i])
                {
                    m_LockKey[i].play();
                    // Each CBonusKeyAlpha fades in and then fades out by itself, so no later call
                    // is needed to hide the glow.
                    m_aryBonusKeyAlpha[i].PlayFadeIn();
                }
            }
            m_bPlay = true;
            SoundManager.GetInstance.PlayFxSound(23);
        }

        /// <summary>
        /// Stops the frame animation only; any running key alpha fades go on, because they run in
        /// their own Update.
        /// </summary>
        public void StopLockRed()
        {
            for (int i = 0; i < m_LockKey.Length; i++)
            {
                m_LockKey[i].stop();
            }
            m_bPlay = false;
        }

        public void setkeyWidgetFadeOut()
        {
            keyWidget.PlayFadeOut();
        }

        public void setkeyWidgetAlpha1()
        {
            keyWidget.setAlpha1();
        }

        public void PlayIconSmoke(int index)
        {
            // An active smoke object is switched off first, so calling this again on a playing
            // slot sends it through disable and enable once more.
            if (m_arySmoke[index].gameObject.activeSelf)
            {
                m_arySmoke[index].gameObject.SetActive(false);
            }
            m_arySmoke[index].gameObject.SetActive(true);
        }

        public void StopIconSmoke(int index)
        {
            m_arySmoke[index].gameObject.SetActive(false);
        }

        /// <summary>
        /// This overload with no argument hides all twelve smoke effects; the one above hides a
        /// single slot.
        /// </summary>
        public void StopIconSmoke()
        {
            for (int i = 0; i < 12; i++)
            {
                m_arySmoke[i].gameObject.SetActive(false);
            }
        }

        public void ResetIconAni()
        {
            stopAni();
        }
        #endregion
    }
}

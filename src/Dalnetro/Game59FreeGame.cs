/*
 * Presents the free game: fades its page in and out, runs the two girl animations and the frame
 * and light effects, shows the free-spin total and the added-spins popup, and plays fireball
 * clips. Init must run first because it fills the fireball name table and initializes the child
 * animators. The owner must also call FreeGameUpdate every frame, since the girls and the frame
 * advance only through it.
 */
using UnityEngine;
namespace Dalnetro
{
    public class Game59FreeGame : MonoBehaviour
    {

        public GameObject m_girlAni;
        public GirlAni m_girlL;
        public GirlAni m_girlR;
        public ObjAlphaManager m_freeGameAlphaMgr;
        public FrameAni m_frameAni;
        public LightEffect m_lightEffect;
        /// <summary>
        /// Running free-spin total; SetFreeSpinCount adds to it and Reset clears it.
        /// </summary>
        private int m_iFreeSpinCount;
        public Animation fireballs;
        public TextAni m_freespinsTxt;
        public NumberPicMgr m_freespinsNumPicMgr;
        public NumberPicMgr m_addFreespinsNumPicMgr;
        public AddFSAni m_addFSAni;

        private string[] fireballsName = new string[30];
        public void Init()
        {
            // Stops at Length - 5, so slot i gets Fireball_(i + 1), giving Fireball_1 to
            // Fireball_25, and slots 25–29 take the R variants.
            for (int i = 0; i < fireballsName.Length - 5; i++)
            {
                fireballsName[i] = "Fireball_" + (i + 1);
            }
            fireballsName[25] = "Fireball_2R";
            fireballsName[26] = "Fireball_5R";
            fireballsName[27] = "Fireball_8R";
            fireballsName[28] = "Fireball_13R";
            fireballsName[29] = "Fireball_18R";
            m_girlL.Init();
            m_girlR.Init();
            m_frameAni.Init();
            m_freespinsTxt.Init();
        }

        public void FreeGameUpdate()
        {
            m_girlL.GirlAniUpdate();
            m_girlR.GirlAniUpdate();
            m_frameAni.FrameAniUpdate();
        }


        /// <summary>
        /// Stopping leaves m_girlAni active; only Reset hides it.
        /// </summary>
        public void GirlAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                m_girlAni.gameObject.SetActive(true);
                m_girlL.StartAniPlay();
                m_girlR.StartAniPlay();
            }
            else
            {
                m_girlL.EndAniPlay();
                m_girlR.EndAniPlay();
            }
        }


        public void ChangeFreeGamePage()
        {
            // Fading in uses 30 where ChangeMainGamePage fades out with 15, so entering takes
            // twice as long as leaving, in the same units.
            m_freeGameAlphaMgr.SetAlphaDuration(30f);
            m_freeGameAlphaMgr.FadeInPlay();
            m_frameAni.FadeInPlay();
            GirlAniIsPlay(true);
            m_lightEffect.LightPlay();
        }

        public void ChangeMainGamePage()
        {
            m_freeGameAlphaMgr.SetAlphaDuration(15f);
            m_freeGameAlphaMgr.FadeOutPlay();
            m_frameAni.FadeOutPlay();
            GirlAniIsPlay(false);
            m_lightEffect.LightStop();
        }

        public void FreeSpinsAniPlay(bool isPlay)
        {
            if (isPlay)
            {
                AudioSource audio = SoundManager.GetInstance.PlayOnce((int)SoundPath59.freespinsAgain);
                // Shows the accumulated total, so SetFreeSpinCount must run first for the number
                // to be current.
                m_freespinsNumPicMgr.SetNum(m_iFreeSpinCount);
                m_freespinsTxt.FadeInPlay(false, 15);
            }
            else
            {
                m_freespinsTxt.FadeOutPlay();
            }
        }

        public bool GetFreeSpinsIsPlay()
        {
            return m_freespinsTxt.GetIsPlay();
        }

        public bool GetFGAlphaMgrFadeInIsPlay()
        {
            return m_freeGameAlphaMgr.GetFadeInIsPlay();
        }


        public bool GetFGAlphaMgrFadeOutIsPlay()
        {
            return m_freeGameAlphaMgr.GetFadeOutIsPlay();
        }


        /// <summary>
        /// Shows addValue on the popup only; the running total changes through SetFreeSpinCount.
        /// </summary>
        public void FSAniPlay(int addValue)
        {
            SetAddFreeSpinCount(addValue);
            m_addFSAni.Play();
        }

        public bool GetFSAniIsPlay()
        {
            return m_addFSAni.IsPlay();
        }


        public void SetAddFreeSpinCount(int addValue)
        {
            m_addFreespinsNumPicMgr.SetNum(addValue);
        }

        public void SetFreeSpinCount(int addValue)
        {
            // Adds rather than replaces: calls with 10 and then 5 show 15.
            m_iFreeSpinCount += addValue;
            m_freespinsNumPicMgr.SetNum(m_iFreeSpinCount);
        }

        public void FireballAniPlay(int index)
        {
            fireballs.gameObject.SetActive(true);
            // Indices 1, 4, 7, 12 and 17 have R variants. Random.Range(0, 2) yields 0 or 1, so
            // each swaps half the time; for example, 4 becomes 26 and plays Fireball_5R instead of
            // Fireball_5. Any index must lie in 0–29.
            switch (index)
            {
                case 1: index = Random.Range(0, 2) == 1 ? 25 : 1; break;
                case 4: index = Random.Range(0, 2) == 1 ? 26 : 4; break;
                case 7: index = Random.Range(0, 2) == 1 ? 27 : 7; break;
                case 12: index = Random.Range(0, 2) == 1 ? 28 : 12; break;
                case 17: index = Random.Range(0, 2) == 1 ? 29 : 17; break;
            }

            bool isPlay = fireballs.Play(fireballsName[index]);
        }

        public bool GetFireballAniState()
        {
            return fireballs.isPlaying;
        }
        public void SetFireballsStop()
        {
            // Hides the object rather than calling Stop on the Animation.
            fireballs.gameObject.SetActive(false);
        }

        public void Reset()
        {
            // Leaves fades and fireballs as they are.
            m_iFreeSpinCount = 0;
            m_girlAni.gameObject.SetActive(false);
        }
    }
}

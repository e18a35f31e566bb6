/*
 * Drives the three-god dice result presentation: Awake looks up each god's Spine skeleton and
 * Animator, and adds a speech-bubble component, under fixed child paths. A result index 1 to 7 is
 * then mapped to which gods look happy and which look upset. Each per-god array here uses slots 0,
 * 1, 2 in the same order, which is also the type passed to CGodTalkWord.init. PlayGoidAni sets
 * skins, Animator triggers and the scene trigger, while openGodTalk, openWinOrLoseTalk,
 * openLoseTalk and PlayGodTalkOut show and close the bubbles with voices. The random talk lists
 * and iLoseIndex are state shared between these calls, so openLoseTalk relies on an earlier
 * openWinOrLoseTalk, and reset returns everything to the Normal look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class CDiceGameShow : MonoBehaviour
    {
        private Animator m_DiceGameShow;
        /// <summary>
        /// One row per god slot: column 0 is the resting look, column 1 the winning look and column
        /// 2 that god's losing look. The values from getGodIndex are column numbers, and the same
        /// strings serve both as Spine skin names and as Animator trigger names.
        /// </summary>
        private List<List<string>> m_aryGodSpineName = new List<List<string>>()
        {
            new List<string>(){"Normal", "Happy", "Sad"},
            new List<string>(){"Normal", "Happy", "Cry"},
            new List<string>(){"Normal", "Happy", "Angry"}
        };

        private CGodTalkWord[] m_GodTalkWord;
        private Animator[] m_GodAni;
        private Spine.Unity.SkeletonAnimator[] m_aryGodSpine;
        /// <summary>
        /// Three distinct talk indices in 0..3, refilled by getRandomTalk. openWinOrLoseTalk
        /// indexes it by position in its winner list, while openLoseTalk indexes it by god slot.
        /// </summary>
        private List<int> ListWinRandomTalk = new List<int>();
        /// <summary>
        /// Three distinct indices in 0..3 from getRandomTalk, used for the loser bubbles and for
        /// the draw bubbles.
        /// </summary>
        private List<int> ListDrawRandomTalk = new List<int>();
        /// <summary>
        /// A shuffled order of the slots 0, 1, 2 from getRandomTalkSort. It decides the order in
        /// which bubbles open and close, and which single god speaks aloud in openGodTalk.
        /// </summary>
        private List<int> ListTalkRandom = new List<int>();
        /// <summary>
        /// Slot of the god left out of a two-winner result, set by openWinOrLoseTalk and read by
        /// openLoseTalk; in other cases it stays 0.
        /// </summary>
        private int iLoseIndex = 0;

        private void Awake()
        {
            m_DiceGameShow = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani").GetComponent<Animator>();
            // Slot 0 is the god under Shou_Control_SuperWild, slot 1 the one under
            // Fu_Control_BonusGame and slot 2 the one under Lu_Control_FreeGame; the Animator and
            // bubble arrays below use the same order.
            m_aryGodSpine = new Spine.Unity.SkeletonAnimator[3];
            m_aryGodSpine[0] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Shou_Control_SuperWild/Shou_God").GetComponent<Spine.Unity.SkeletonAnimator>();
            m_aryGodSpine[1] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Fu_Control_BonusGame/Fu_God").GetComponent<Spine.Unity.SkeletonAnimator>();
            m_aryGodSpine[2] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Lu_Control_FreeGame/Lu_God").GetComponent<Spine.Unity.SkeletonAnimator>();

            m_GodAni = new Animator[3];
            m_GodAni[0] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Shou_Control_SuperWild/Shou_God").GetComponent<Animator>();
            m_GodAni[1] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Fu_Control_BonusGame/Fu_God").GetComponent<Animator>();
            m_GodAni[2] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Lu_Control_FreeGame/Lu_God").GetComponent<Animator>();

            m_GodTalkWord = new CGodTalkWord[3];
            m_GodTalkWord[0] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Shou_Control_SuperWild/Bounsgame_tra").gameObject.AddComponent<CGodTalkWord>();
            m_GodTalkWord[1] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Fu_Control_BonusGame/Bounsgame_tra").gameObject.AddComponent<CGodTalkWord>();
            m_GodTalkWord[2] = gameObject.transform.Find("Ani/DiceGame_FuLuShou/Ani/Lu_Control_FreeGame/Bounsgame_tra").gameObject.AddComponent<CGodTalkWord>();

            // Each added CGodTalkWord must get init before any talk call, since init builds its
            // lookup tables and picks its row by slot number.
            for (int i = 0; i < 3; i++)
            {
                m_GodTalkWord[i].init(i);
            }
        }

        /// <summary>
        /// 對話
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IEnumerator openGodTalk(int index)
        {
            if (index == 0)
            {
                getRandomTalkSort();
                for (int i = 0; i < 3; i++)
                {
                    bool b;
                    if (ListTalkRandom[i] == 0)
                        b = false;
                    else
                        b = true;
                    m_GodTalkWord[i].setTypeTalk(UnityEngine.Random.Range(0, 2), b);
                    // Waits 0.1 s between gods while the sprites are set; no bubble is shown until
                    // the loop below.
                    yield return new WaitForSeconds(0.1f);
                }

                // Activates the bubbles in the shuffled order within one frame and plays sound 22
                // for each one.
                for (int i = 0; i < 3; i++)
                {
                    m_GodTalkWord[ListTalkRandom[i]].gameObject.SetActive(true);
                    CSoundMgr.GetInstance.PlaySound(22);
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    m_GodTalkWord[i].setTypeTalk(UnityEngine.Random.Range(2, 4), false);
                    m_GodTalkWord[i].gameObject.SetActive(true);
                }
                CSoundMgr.GetInstance.PlaySound(22);
            }
        }

        /// <summary>
        /// 對話配贏輸
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IEnumerator openWinOrLoseTalk(int index)
        {
            // Refreshes the win and draw index lists. The index is expected to be 1 to 7, where
            // getGodIndex yields the three entries read below.
            getRandomTalk();
            iLoseIndex = 0;
            bool bLose;
            List<int> ary = getGodIndex(index);
            // Indices 1 to 3 have one winner (value 1) and two losers (value 2). Example: index 2
            // gives {2,1,2}, so slot 1 wins with ListWinRandomTalk[0], and slots 0 and 2 lose with
            // ListDrawRandomTalk[0] and [1].
            if (index <= 3)
            {
                List<int> aryWin = new List<int>();
                List<int> aryLose = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    if (ary[i] == 1)
                        aryWin.Add(i);
                    else
                        aryLose.Add(i);
                }
                for (int i = 0; i < aryWin.Count; i++)
                {
                    m_GodTalkWord[aryWin[i]].setWinOrLose(true, ListWinRandomTalk[i]);
                    m_GodTalkWord[aryWin[i]].gameObject.SetActive(true);
                    CSoundMgr.GetInstance.PlaySound(22);
                    yield return new WaitForSeconds(0.1f);
                }
                // Losers appear 2 s after the winner. bLose was just set to false, so !bLose
                // passes true and each loser's lose voice plays.
                yield return new WaitForSeconds(2.0f);
                bLose = false;
                for (int i = 0; i < aryLose.Count; i++)
                {
                    m_GodTalkWord[aryLose[i]].setWinOrLose(false, ListDrawRandomTalk[i], !bLose);
                    m_GodTalkWord[aryLose[i]].gameObject.SetActive(true);
                    CSoundMgr.GetInstance.PlaySound(22);
                }
            }
            else
            {
                // Indices 4 to 7 have two or three winners. The last slot that did not win is kept
                // in iLoseIndex for a later openLoseTalk; for result 7 it stays 0.
                List<int> aryWin = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    if (ary[i] == 1)
                        aryWin.Add(i);
                    else
                        iLoseIndex = i;
                }

                for (int i = 0; i < aryWin.Count; i++)
                {
                    m_GodTalkWord[aryWin[i]].setWinOrLose(true, ListWinRandomTalk[i]);
                    m_GodTalkWord[aryWin[i]].gameObject.SetActive(true);
                    CSoundMgr.GetInstance.PlaySound(22);
                    yield return new WaitForSeconds(0.1f);
                }

                bLose = false;
                // Only the all-win result 7 adds draw bubbles, with voices, for all three gods;
                // setDraw replaces the sprite the win loop just set on the same bubbles. They open
                // in the order last built by getRandomTalkSort, so openGodTalk(0) must have run
                // since the last reset.
                if (index == 7)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        m_GodTalkWord[i].setDraw(ListDrawRandomTalk[i]);
                        yield return new WaitForSeconds(0.1f);
                    }

                    for (int i = 0; i < 3; i++)
                    {
                        m_GodTalkWord[ListTalkRandom[i]].gameObject.SetActive(true);
                        CSoundMgr.GetInstance.PlaySound(22);
                    }
                }
            }
        }

        public void openLoseTalk()
        {
            // Shows the deferred loser of a two-winner result with bLose true, so its lose voice
            // plays. The talk index comes from ListWinRandomTalk at that god's slot.
            m_GodTalkWord[iLoseIndex].setWinOrLose(false, ListWinRandomTalk[iLoseIndex], true);
            m_GodTalkWord[iLoseIndex].gameObject.SetActive(true);
            CSoundMgr.GetInstance.PlaySound(22);
        }

        public void PlayGodTalkOut()
        {
            for (int i = 0; i < 3; i++)
            {
                // Plays each bubble's out trigger in the shuffled order, which needs
                // ListTalkRandom to hold three entries.
                m_GodTalkWord[ListTalkRandom[i]].CloseMessageAni();
            }
        }
        
        /// <summary>
        /// 關閉對話
        /// </summary>
        public void closeGodTalk()
        {
            for (int i = 0; i < 3; i++)
            {
                m_GodTalkWord[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 設定神情動畫
        /// </summary>
        /// <param name="index"></param>
        public void setDiceGameShow(int index)
        {
            // Each result 1 to 7 has its own scene trigger; anything else, including the 0 sent by
            // reset, fires Nothing.
            switch (index)
            {
                case 1:
                    m_DiceGameShow.SetTrigger("SuperWild");
                    break;
                case 2:
                    m_DiceGameShow.SetTrigger("BonusGame");
                    break;
                case 3:
                    m_DiceGameShow.SetTrigger("FreeGame");
                    break;
                case 4:
                    m_DiceGameShow.SetTrigger("SuperBonus");
                    break;
                case 5:
                    m_DiceGameShow.SetTrigger("SuperFree");
                    break;
                case 6:
                    m_DiceGameShow.SetTrigger("BonusFree");
                    break;
                case 7:
                    m_DiceGameShow.SetTrigger("SuperBonusFree");
                    break;
                default:
                    m_DiceGameShow.SetTrigger("Nothing");
                    break;
            }

            // Only results 1 to 7 start the looping sound.
            if (index >= 1 && index <= 7)
            {
                CSoundMgr.GetInstance.PlayLoop(1, 24);
            }
        }

        /// <summary>
        /// 神情開始動畫
        /// </summary>
        public void PlayGoidAni(int index)
        {
            // 0 and values above 7 only send every god's Animator to Normal. Skins and the scene
            // trigger are left unchanged.
            if (index == 0 || index > 7)
            {
                foreach (var god in m_GodAni)
                {
                    god.SetTrigger(m_aryGodSpineName[0][0]);
                }
            }
            else
            {
                // Each slot gets the skin for its getGodIndex column now, and the matching
                // Animator trigger from the wait coroutine. Example: index 5 gives {1,2,1}, so
                // slot 0 shows Happy, slot 1 Cry and slot 2 Happy.
                List<int> ary = getGodIndex(index);
                for (int i = 0; i < 3; i++)
                {
                    setAni(i, ary[i]);
                    StartCoroutine(wait(ary, i));
                }
                setDiceGameShow(index);
            }
        }

        /// <summary>
        /// Fires the trigger 0.01 s after the skin change. Update(0) makes the Animator evaluate it
        /// at once instead of on its next frame.
        /// </summary>
        private IEnumerator wait(List<int> ary, int index)
        {
            yield return new WaitForSeconds(0.01f);
            m_GodAni[index].SetTrigger(m_aryGodSpineName[index][ary[index]]);
            m_GodAni[index].Update(0);
        }

        /// <summary>
        /// 神情判斷
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private List<int> getGodIndex(int index)
        {
            // Returns one entry per slot: 1 selects the happy column and 2 the losing column. Any
            // index outside 1 to 7 returns an empty list.
            List<int> ary = new List<int>();
            switch (index)
            {
                case 1:
                    ary = new List<int>() { 1, 2, 2 };
                    break;
                case 2:
                    ary = new List<int>() { 2, 1, 2 };
                    break;
                case 3:
                    ary = new List<int>() { 2, 2, 1 };
                    break;
                case 4:
                    ary = new List<int>() { 1, 1, 2 };
                    break;
                case 5:
                    ary = new List<int>() { 1, 2, 1 };
                    break;
                case 6:
                    ary = new List<int>() { 2, 1, 1 };
                    break;
                case 7:
                    ary = new List<int>() { 1, 1, 1 };
                    break;
                default:
                    break;
            }
            return ary;
        }

        /// <summary>
        /// 設定神情動畫
        /// </summary>
        /// <param name="index"></param>
        /// <param name="itype"></param>
        public void setAni(int index, int itype)
        {
            SetAnimation(index, m_aryGodSpineName[index][itype]);
        }

        private void SetAnimation(int no, string anim)
        {
            // initialSkinName is also set, so a later Initialize(true), as in reset, rebuilds the
            // skeleton with this skin.
            m_aryGodSpine[no].initialSkinName = anim;
            m_aryGodSpine[no].Skeleton.SetSkin(anim);
            m_aryGodSpine[no].gameObject.SetActive(true);
        }

        /// <summary>
        /// Its int parameter matches CGodEvent's FUNDED_God delegate. It puts the god back on the
        /// Normal skin.
        /// </summary>
        private void OnGodFinish(int no)
        {
            setAni(no, 0);
        }

        void getRandomTalk()
        {
            ListDrawRandomTalk.Clear();
            ListWinRandomTalk.Clear();
            for (int i = 0; i < 3; i++)
            {
                // Redraws until it gets a value not yet in the list. With four values and three
                // picks a free value always remains, so the loop ends.
                while (true)
                {
                    int index = UnityEngine.Random.Range(0, 4);
                    if (!ListDrawRandomTalk.Contains(index))
                    {
                        ListDrawRandomTalk.Add(index);
                        break;
                    }
                    else if (ListDrawRandomTalk.Contains(index))
                    {
                        continue;
                    }
                }

                // The win list is drawn independently, so the same index may appear in both lists.
                while (true)
                {
                    int index = UnityEngine.Random.Range(0, 4);
                    if (!ListWinRandomTalk.Contains(index))
                    {
                        ListWinRandomTalk.Add(index);
                        break;
                    }
                    else if (ListWinRandomTalk.Contains(index))
                    {
                        continue;
                    }
                }
            }
        }

        void getRandomTalkSort()
        {
            ListTalkRandom.Clear();
            for (int i = 0; i < 3; i++)
            {
                // The same redraw loop over 0..2. Three picks from three values give a full
                // permutation such as {1,2,0}.
                while (true)
                {
                    int index = UnityEngine.Random.Range(0, 3);
                    if (!ListTalkRandom.Contains(index))
                    {
                        ListTalkRandom.Add(index);
                        break;
                    }
                    else if (ListTalkRandom.Contains(index))
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// reset整個神情動畫
        /// </summary>
        public void reset()
        {
            //spine
            for (int i = 0; i < 3; i++)
            {
                // The skin is set to Normal before Initialize(true) so the rebuilt skeleton starts
                // from it; the Animator is forced to Normal as well.
                setAni(i, 0);
                m_aryGodSpine[i].Initialize(true);
                m_GodAni[i].SetTrigger(m_aryGodSpineName[0][0]);
                m_GodAni[i].Update(0);
            }

            // Index 0 fires the Nothing trigger and starts no loop sound.
            setDiceGameShow(0);
            closeGodTalk();
            ListDrawRandomTalk.Clear();
            ListWinRandomTalk.Clear();
            // After this ListTalkRandom is empty, so PlayGodTalkOut and result 7 need a new
            // openGodTalk(0) first.
            ListTalkRandom.Clear();
        }
    }
}

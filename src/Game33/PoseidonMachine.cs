/*
 * Drives five reel units and flattens their 19 icons into one array, laid out as 3, 4, 5, 4 and 3
 * icons per reel. It gives every icon a bubble animation at the icon's position and advances each
 * reel once per frame. initial must run first. After it, setInitScrollIcon or setBarResult write
 * result indices in flat order, and setBarStart and setBarStop drive the reels. Each reel reports
 * its stop through the runStop callback, and the fifth report ends the roll sound and shows lines.
 */
using UnityEngine;

namespace Game33
{
    public class PoseidonMachine : MonoBehaviour
    {
        /// <summary>
        /// Passed unchanged to every reel's startRun.
        /// </summary>
        public int m_nBasicRunCounts = 40;
        /// <summary>
        /// Counts the reels that have reported a stop. setBarStart and setBarStop both reset it to
        /// zero.
        /// </summary>
        private int m_nStopedItem;
        /// <summary>
        /// Flat order: reel 0 fills 0–2, reel 1 fills 3–6, reel 2 fills 7–11, reel 3 fills 12–15
        /// and reel 4 fills 16–18. Result arrays use the same order.
        /// </summary>
        public IconObject[] m_AllIconObject = new IconObject[19];
        public ScrollUnit[] m_ScrollUnits = new ScrollUnit[5];
        public Game33Main m_main;
        private bool m_bPlayRollSound = false;
        private int m_playRollSoundTime = 0;

        public void initial(Game33Main gameMain)
        {
            m_main = gameMain;
            // Replaces the assigned array. Each unit comes from the child path "ItemN/ScrollUnit",
            // and if that child is missing, the .gameObject access throws.
            m_ScrollUnits = new ScrollUnit[5];
            for (int i = 0; i < m_ScrollUnits.Length; i++)
            {
                m_ScrollUnits[i] = gameObject.transform.Find("Item" + i + @"/ScrollUnit").gameObject.GetComponent<ScrollUnit>();
                m_ScrollUnits[i].initial(this, i, runStop);
            }

            // Each reel must expose at least 3, 4, 5, 4 and 3 icon objects for these reads.
            m_AllIconObject[0] = m_ScrollUnits[0].m_IconObjects[0];
            m_AllIconObject[1] = m_ScrollUnits[0].m_IconObjects[1];
            m_AllIconObject[2] = m_ScrollUnits[0].m_IconObjects[2];

            m_AllIconObject[3] = m_ScrollUnits[1].m_IconObjects[0];
            m_AllIconObject[4] = m_ScrollUnits[1].m_IconObjects[1];
            m_AllIconObject[5] = m_ScrollUnits[1].m_IconObjects[2];
            m_AllIconObject[6] = m_ScrollUnits[1].m_IconObjects[3];

            m_AllIconObject[7] = m_ScrollUnits[2].m_IconObjects[0];
            m_AllIconObject[8] = m_ScrollUnits[2].m_IconObjects[1];
            m_AllIconObject[9] = m_ScrollUnits[2].m_IconObjects[2];
            m_AllIconObject[10] = m_ScrollUnits[2].m_IconObjects[3];
            m_AllIconObject[11] = m_ScrollUnits[2].m_IconObjects[4];

            m_AllIconObject[12] = m_ScrollUnits[3].m_IconObjects[0];
            m_AllIconObject[13] = m_ScrollUnits[3].m_IconObjects[1];
            m_AllIconObject[14] = m_ScrollUnits[3].m_IconObjects[2];
            m_AllIconObject[15] = m_ScrollUnits[3].m_IconObjects[3];

            m_AllIconObject[16] = m_ScrollUnits[4].m_IconObjects[0];
            m_AllIconObject[17] = m_ScrollUnits[4].m_IconObjects[1];
            m_AllIconObject[18] = m_ScrollUnits[4].m_IconObjects[2];
            GameObject tBubbleGroup = GameObject.Find("Game33/Main/DynamicPanel/Bubbles");

            for (int i = 0; i < m_AllIconObject.Length; i++)
            {
                m_AllIconObject[i].tSpriteAni = m_AllIconObject[i].tObj.GetComponent<SpriteAnimation>();
                // Icon 0 uses the existing "Item0" bubble. Every later icon clones that bubble
                // under the same parent.
                if (i == 0)
                {
                    m_AllIconObject[0].tBubble = tBubbleGroup.transform.Find("Item" + i).gameObject.GetComponent<BubbleAnimation>();
                }
                else
                {
                    GameObject tClone = Instantiate(m_AllIconObject[0].tBubble.gameObject);
                    tClone.name = "Item" + i;
                    tClone.transform.parent = m_AllIconObject[0].tBubble.transform.parent;
                    // Reparenting through transform.parent keeps world scale, so the local scale
                    // is reset to one.
                    tClone.transform.localScale = Vector3.one;
                    m_AllIconObject[i].tBubble = tClone.GetComponent<BubbleAnimation>();
                }
                m_AllIconObject[i].tBubble.initial();
                m_AllIconObject[i].tBubble.transform.position = m_AllIconObject[i].tObj.transform.position;
            }
        }

        /// <summary>
        /// Reels without a unit are skipped. The roll sound fires on the tenth Update after
        /// setBarStart, so the delay is counted in frames rather than seconds.
        /// </summary>
        void Update()
        {
            for (int i = 0; i < m_ScrollUnits.Length; i++)
            {
                if (m_ScrollUnits[i] != null)
                {
                    m_ScrollUnits[i].UpdateRun();
                }
            }

            if (m_bPlayRollSound)
            {
                m_playRollSoundTime++;
                if (m_playRollSoundTime == 10)
                {
                    if (m_main != null)
                    {
                        m_main.playRollSound();
                    }
                    m_playRollSoundTime = 0;
                    m_bPlayRollSound = false;
                }
            }
        }

        public void setInitScrollIcon(int[] initIconData)
        {
            // Result indices are written before any reel runs setInitSpriteIndex.
            setIconResult(initIconData);
            for (int i = 0; i < m_ScrollUnits.Length; i++)
            {
                m_ScrollUnits[i].setInitSpriteIndex();
            }
        }

        public void setBarStart()
        {
            // Restarts the stop count so that runStop counts this spin's five stops from zero. The
            // roll sound is armed only when the score machine is not in bonus.
            m_nStopedItem = 0;
            for (int i = 0; i < m_ScrollUnits.Length; i++)
            {
                m_ScrollUnits[i].startRun(m_nBasicRunCounts);
            }

            if (!m_main.m_ScoreMachine.m_bIsBonus)
            {
                m_bPlayRollSound = true;
            }
        }

        public void setBarResult(int[] allIconResult)
        {
            // Only stores the results; the reels keep running until they stop on their own or
            // setBarStop is called.
            setIconResult(allIconResult);
        }

        public void setBarStop()
        {
            m_nStopedItem = 0;
            for (int i = 0; i < m_ScrollUnits.Length; i++)
            {
                m_ScrollUnits[i].stopRun();
            }
        }

        private void setIconResult(int[] allIconResult)
        {
            // allIconResult needs at least 19 entries in flat order, or this loop throws
            // IndexOutOfRangeException.
            for (int i = 0; i < m_AllIconObject.Length; i++)
            {
                m_AllIconObject[i].tResultIndex = allIconResult[i];
            }
        }

        private void runStop(int index)
        {
            // Calls one to four do nothing. The fifth call stops the roll sound, plays "09"
            // without looping and shows lines. Any later calls do nothing until the count is
            // reset.
            m_nStopedItem++;
            if (m_nStopedItem == 5)
            {
                m_main.stopRollSound();
                m_main.playSound("09", false);
                m_main.showLine();
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Elveria
{
    /// <summary>
    /// The five reels (children SlotBar0..4, 2, 3, 4, 4, 4 rows). StartRun spins them all;
    /// m_onSlotCanStop fires once every reel has run in, RecvTarget hands each reel its result,
    /// SetStop stops them (all at once in turbo, otherwise each as the one before it starts
    /// stopping) and m_onSlotEnd fires once every reel has come to rest.
    /// While spinning a reel shows random icons from the icons that can show; the icons that
    /// follow a result (the next targets) come from the icons that can show next. A bonus takes
    /// icons out of those lists (SetDelete...); InitCanShowIcon puts them all back.
    /// </summary>
    public class SlotBarMgr : MonoBehaviour
    {
        public delegate void onSlotEvent();
        public onSlotEvent m_onSlotEnd;
        public onSlotEvent m_onSlotCanStop;

        public SlotBar[] m_SlotBar;

        /// <summary>Icons that follow each result on its reel.</summary>
        public int m_nNextIconNum = 2;

        private List<int> m_CanShowIcon = new List<int>();
        private List<int> m_NextCanShowIcon = new List<int>();
        private SingleRoller.IconData[][] m_Target;
        private int m_nReadyRunCount;
        private int m_nStopCount;
        private int m_nBonusIconCount;
        private bool[] m_bStopAsked;

        public void OnStartInit()
        {
            GameBasicData basic = GameRoot.instance.m_GameBasicData;
            m_SlotBar = new SlotBar[basic.ROLL_NUM];
            for (int i = 0; i < m_SlotBar.Length; i++)
            {
                m_SlotBar[i] = transform.Find("SlotBar" + i).GetComponent<SlotBar>();
                m_SlotBar[i].OnStartInit(i, basic.ROW_NUM[i], basic.SIZE_TYPE[i]);
                m_SlotBar[i].m_onCompleteReadyRunIcon = this.onBarReadyRun;
                m_SlotBar[i].m_onRandomEnd = this.setRandomIconData;
                m_SlotBar[i].m_onReadyStop = this.onBarReadyStop;
                m_SlotBar[i].m_onCompleteStop = this.onBarStop;
            }
            InitCanShowIcon();
        }

        void Update()
        {
            if (m_SlotBar == null)
                return;
            for (int i = 0; i < m_SlotBar.Length; i++)
                m_SlotBar[i].RunUpdate();
        }

        public void InitCanShowIcon()
        {
            m_CanShowIcon.Clear();
            m_NextCanShowIcon.Clear();
            int iconCount = GameRoot.instance.m_GameBasicData.m_sIconTypeNames.Length;
            for (int icon = 0; icon < iconCount; icon++)
            {
                m_CanShowIcon.Add(icon);
                m_NextCanShowIcon.Add(icon);
            }
        }

        public void SetDeleteCanShowIcon(int icon)
        {
            m_CanShowIcon.Remove(icon);
        }

        public void SetDeleteNextCanShowIcon(int icon)
        {
            m_NextCanShowIcon.Remove(icon);
        }

        /// <summary>Shows these icons on the reels at rest, with random icons to follow.</summary>
        public void InitIcon(SingleRoller.IconData[][] iconData)
        {
            for (int i = 0; i < m_SlotBar.Length; i++)
            {
                m_SlotBar[i].setIcon(iconData[i]);
                m_SlotBar[i].setNextTarget(RandomIcons(m_NextCanShowIcon, m_nNextIconNum));
                setRandomIconData(i);
            }
        }

        public void setRandomIconData(int roll)
        {
            m_SlotBar[roll].setRandom(RandomIcons(m_CanShowIcon, GameRoot.instance.m_GameBasicData.ROW_NUM[roll]));
        }

        public void StartRun()
        {
            m_Target = null;
            m_nReadyRunCount = 0;
            m_nStopCount = 0;
            m_nBonusIconCount = 0;
            m_bStopAsked = new bool[m_SlotBar.Length];
            for (int i = 0; i < m_SlotBar.Length; i++)
                m_SlotBar[i].startRun();
        }

        public void RecvTarget(SingleRoller.IconData[][] iconData)
        {
            m_Target = iconData;
            for (int i = 0; i < m_SlotBar.Length; i++)
                m_SlotBar[i].setTarget(iconData[i]);
        }

        public void SetStop(bool isTurbo)
        {
            if (isTurbo)
            {
                for (int i = 0; i < m_SlotBar.Length; i++)
                    StopBar(i);
            }
            else
            {
                StopBar(0);
            }
        }

        public void SetAllIconDark(bool dark, bool changeColor = false)
        {
            for (int i = 0; i < m_SlotBar.Length; i++)
                m_SlotBar[i].SetAllIconDark(dark, changeColor);
        }

        public void ResetAllIconAlpha()
        {
            for (int i = 0; i < m_SlotBar.Length; i++)
                m_SlotBar[i].SetAllIconAlpha(1f);
        }

        /// <summary>
        /// A reel landing bonus icons (10) plays the rising bonus stop sound, 1 to 3 by how many
        /// reels have shown one so far.
        /// </summary>
        private void StopBar(int roll)
        {
            if (m_bStopAsked[roll])
                return;
            m_bStopAsked[roll] = true;
            int soundType = 0;
            if (m_Target != null)
            {
                foreach (SingleRoller.IconData icon in m_Target[roll])
                {
                    if (icon.m_Icon == 10)
                    {
                        m_nBonusIconCount++;
                        soundType = Mathf.Min(m_nBonusIconCount, 3);
                        break;
                    }
                }
            }
            m_SlotBar[roll].setNextTarget(RandomIcons(m_NextCanShowIcon, m_nNextIconNum));
            m_SlotBar[roll].stop(true, soundType);
        }

        private void onBarReadyRun()
        {
            if (++m_nReadyRunCount == m_SlotBar.Length && m_onSlotCanStop != null)
                m_onSlotCanStop();
        }

        private void onBarReadyStop(int barID)
        {
            if (barID + 1 < m_SlotBar.Length)
                StopBar(barID + 1);
        }

        private void onBarStop(int barID)
        {
            if (++m_nStopCount == m_SlotBar.Length && m_onSlotEnd != null)
                m_onSlotEnd();
        }

        private static SingleRoller.IconData[] RandomIcons(List<int> from, int count)
        {
            SingleRoller.IconData[] icons = new SingleRoller.IconData[count];
            for (int i = 0; i < count; i++)
            {
                icons[i] = new SingleRoller.IconData();
                icons[i].m_Icon = from[Random.Range(0, from.Count)];
            }
            return icons;
        }
    }
}

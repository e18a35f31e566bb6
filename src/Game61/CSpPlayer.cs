/*
 * Plays a frame-by-frame animation on an NGUI UISprite by changing its sprite name. Play gathers
 * the sorted atlas sprite names that start with a prefix, shows the first and starts playback.
 * Update then moves one frame every m_iDelayTick frames, repeats the sequence m_iTimeCount times,
 * and calls Reset and m_funEnd when done. InitKeyEvent sets one step at which m_funKeyEvent fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class CSpPlayer : MonoBehaviour
    {
        public delegate void FUNDEF_EndEvent();

        public string m_sNamePrefix;
        public bool m_bReversion = false;
        /// <summary>
        /// Remaining passes. A value of 1 plays once, 0 also ends after one pass, and a negative
        /// value never reaches 0, so it loops until Reset.
        /// </summary>
        public int m_iTimeCount = 0;
        public bool m_bPlay;

        [HideInInspector]
        public UISprite m_sprite = null;
        public event FUNDEF_EndEvent m_funEnd;
        public event FUNDEF_EndEvent m_funKeyEvent;

        public int m_iDelayTick = 1;
        private int m_iTickTime = 0;
        private int m_iIndex = 0;
        private int m_iStartIndex = 0;
        private List<string> m_listSpriteName = new List<string>();
        private int m_iKeyEvent = -1;

        void Awake()
        {
            if (null == m_sprite)
                m_sprite = GetComponent<UISprite>();
        }

        void Update()
        {
            if (false == m_bPlay)
                return;

            // Example: with m_iDelayTick 3, a new frame is shown on updates 0, 3, 6 and so on. The
            // delay must not be 0, since it is used as a modulus.
            if (m_iTickTime % m_iDelayTick == 0)
            {
                if (m_iIndex >= m_listSpriteName.Count)
                {
                    if (m_iTimeCount > 0)
                        m_iTimeCount--;


                    if (0 == m_iTimeCount)
                    {
                        Reset();

                        if (null != m_funEnd)
                            m_funEnd();

                        return;
                    }

                    // Repeats begin at m_iStartIndex, while the first pass always begins at 0
                    // because Play resets m_iIndex.
                    m_iIndex = m_iStartIndex;
                }

                // Reversed playback reads from the end of the list using the same step counter.
                if (m_bReversion)
                    m_sprite.spriteName = m_listSpriteName[m_listSpriteName.Count - 1 - m_iIndex];
                else
                    m_sprite.spriteName = m_listSpriteName[m_iIndex];

                // The key event compares against the step counter, so in reversed playback it
                // fires on a frame counted from the end of the list.
                if (m_iIndex == m_iKeyEvent && null != m_funKeyEvent)
                    m_funKeyEvent();

                m_iIndex++;
            }

            m_iTickTime++;
        }

        public void Init()
        {
            // Calling Awake directly lets a caller get the UISprite before Unity runs Awake, which
            // Unity does not do while the object is inactive.
            Awake();
        }

        public void SetAtlas(UIAtlas atlas)
        {
            m_sprite.atlas = atlas;
        }

        public int GetIndex()
        {
            return m_iIndex;
        }

        public void Reset()
        {
            m_iIndex = 0;
            m_iTickTime = 0;
            // Only stops playback; the object stays active and keeps showing its last frame.
            m_bPlay = false;
        }
        public void Play(string sPrefix, int iTick = 1, int iTimes = 1, int iStartIndex = 0, bool bReSize = true, bool bReversion = false)
        {
            if (m_sNamePrefix != sPrefix || 0 == m_listSpriteName.Count)
            {
                m_sNamePrefix = sPrefix;
                // The sprite list is rebuilt only when the prefix changes or the list is empty.
                // After swapping atlases with the same prefix, the old frame names stay.
                RebuildSpriteList();
            }

            m_iIndex = 0;
            m_iTickTime = 0;
            m_iDelayTick = iTick;
            m_iTimeCount = iTimes;
            m_iStartIndex = iStartIndex;

            m_bReversion = bReversion;
            // The list needs at least one matching sprite, or this lookup throws.
            if (m_bReversion)
                m_sprite.spriteName = m_listSpriteName[m_listSpriteName.Count - 1 - m_iIndex];
            else
                m_sprite.spriteName = m_listSpriteName[m_iIndex];

            if (bReSize)
                m_sprite.MakePixelPerfect();

            m_bPlay = true;
            gameObject.SetActive(true);
        }

        public void InitKeyEvent(int iKey, FUNDEF_EndEvent fKeyEvent)
        {
            m_iKeyEvent = iKey;
            m_funKeyEvent = fKeyEvent;
        }

        void RebuildSpriteList()
        {
            if (null == m_sprite)
                m_sprite = GetComponent<UISprite>();

            m_listSpriteName.Clear();

            if (null != m_sprite)
            {
                if (null != m_sprite.atlas)
                {
                    List<UISpriteData> sList;

                    // A grouped atlas takes the sprites of every atlas in its group, in group
                    // order, before filtering.
                    if (m_sprite.atlas.GroupTag == string.Empty)
                    {
                        sList = m_sprite.atlas.spriteList;
                    }
                    else
                    {
                        sList = new List<UISpriteData>();

                        for (int i = 0; i < m_sprite.atlas.mAtlasGroup.m_listAtlas.Count; i++)
                            sList.AddRange(m_sprite.atlas.mAtlasGroup.m_listAtlas[i].spriteList);
                    }

                    for (int i = 0, imax = sList.Count; i < imax; ++i)
                    {
                        UISpriteData sd = sList[i];
                        // An empty or null prefix keeps every sprite.
                        if (!string.IsNullOrEmpty(m_sNamePrefix))
                            if (false == sd.name.StartsWith(m_sNamePrefix))
                                continue;

                        m_listSpriteName.Add(sd.name);
                    }

                    // The sort compares strings, so numbers without padding order by text: name10
                    // comes before name2.
                    m_listSpriteName.Sort();
                }
            }
        }
    }
}

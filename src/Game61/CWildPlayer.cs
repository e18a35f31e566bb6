/*
 * Plays free-game tall wilds and routes super wild plays. A CFreeWildPlayer covers one reel: Play
 * positions it and starts a tall wild animation 2 to 4 slots high. A key frame of that animation
 * adds a word and a burst, and ShowSlot later swaps the animation for a still frame. CSubIconMgr
 * keeps one such player per reel, turns free-game data into a type and a vertical offset, and
 * forwards super wild data to the matching god's player.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class CFreeWildPlayer : MonoBehaviour
    {
        /// <summary>
        /// Values 2 to 4 equal the wild's height in slots, so a height can be cast straight to this
        /// type.
        /// </summary>
        public enum enuFreeType
        {
            Idle = 0,
            Two_slot = 2,
            Three_slot = 3,
            Four_slot = 4,
            ShowSlot = 5,
        }

        private enuFreeType m_eType;

        public CSpPlayer m_Player;
        public CSpPlayer m_WordPlayer;
        public CSpPlayer m_BoomPlayer;
        public int m_iHeight;

        public UISprite m_picSlot;

        private Transform m_tmWord;
        private Vector2 m_v2WordPos;

        private Transform m_tm;
        private Transform m_tmSlot;
        private Vector2 m_v2Pos;

        public bool IsIdle()
        {
            return m_eType == enuFreeType.Idle;
        }

        public void Play(enuFreeType eType,float fPos = 0)
        {
            m_eType = eType;

            // fPos is measured in slot heights, so -0.5 with m_iHeight 100 places the player at y
            // -50. Only y changes; x stays as it was in Awake.
            m_v2Pos.y = m_iHeight * fPos;
            m_tm.localPosition = m_v2Pos;

            // ShowSlot keeps the still picture where the last play put it.
            if(m_eType != enuFreeType.ShowSlot)
                m_tmSlot.localPosition = m_v2Pos;

            switch (m_eType)
            {
                case enuFreeType.Idle:
                    m_Player.Reset();
                    m_WordPlayer.Reset();
                    m_BoomPlayer.Reset();

                    m_Player.gameObject.SetActive(false);
                    m_WordPlayer.gameObject.SetActive(false);
                    m_BoomPlayer.gameObject.SetActive(false);

                    m_picSlot.gameObject.SetActive(false);
                    break;
                case enuFreeType.Two_slot:
                    m_Player.Play("FG_Wild1x2_", 2, -1, 5);
                    // The still frame is set now, but its picture stays hidden until ShowSlot.
                    SetSlotIcon("FG_Wild1x2_0006");
                    break;
                case enuFreeType.Three_slot:
                    m_Player.Play("FG_Wild1x3_", 2, -1, 5);
                    SetSlotIcon("FG_Wild1x3_0006");
                    break;
                case enuFreeType.Four_slot:
                    m_Player.Play("FG_Wild1x4_", 2, -1, 5);
                    SetSlotIcon("FG_Wild1x4_0006");
                    break;
                // The burst player is left to finish and hide itself.
                case enuFreeType.ShowSlot:
                    m_Player.gameObject.SetActive(false);
                    m_WordPlayer.gameObject.SetActive(false);
                    m_picSlot.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        void Awake()
        {
            m_tm = transform;
            m_tmSlot = m_picSlot.transform;
            m_v2Pos = m_tm.localPosition;
            // Key frame 2 of the main animation triggers OnKeyEvent.
            m_Player.InitKeyEvent(2, OnKeyEvent);
            m_BoomPlayer.m_funEnd += OnBoomPlayerEnd;

            m_tmWord = m_WordPlayer.transform;
            m_v2WordPos = Vector2.zero;
            Play(enuFreeType.Idle);
        }

        private void OnBoomPlayerEnd()
        {
            m_BoomPlayer.gameObject.SetActive(false);
        }

        private void OnKeyEvent()
        {
            switch (m_eType)
            {
                case enuFreeType.Two_slot:
                    // Taller wilds place the word lower.
                    m_v2WordPos.y = -50;
                    break;
                case enuFreeType.Three_slot:
                    m_v2WordPos.y = -118;
                    break;
                case enuFreeType.Four_slot:
                    m_v2WordPos.y = -147;
                    break;
                default:
                    break;
            }
            m_tmWord.localPosition = m_v2WordPos;
            m_WordPlayer.Play("FG_WildWord_",2,-1,5);
            m_BoomPlayer.Play("FG_WildFX_Add_", 2);
        }

        private void SetSlotIcon(string spriteName)
        {
            m_picSlot.spriteName = spriteName;
            m_picSlot.MakePixelPerfect();
        }
    }

    public class CSubIconMgr : MonoBehaviour
    {
        public List<CFreeWildPlayer> m_listFGPlayer = new List<CFreeWildPlayer>();
        public List<CSuperWildPlayer> m_listSWPlayer = new List<CSuperWildPlayer>();

        /// <summary>
        /// Row is height minus 2 and column is Pos: a wild of height h has 5-h centred offsets, so
        /// height 3 at Pos 1 gives -0.5.
        /// </summary>
        private float[][] m_FreeMap = new float[][]{
             new float[]{1,0,-1},
             new float[]{0.5f,-0.5f},
             new float[]{0},
        };

        public void Play_FreeWild(int index, FreeGameData.SFreeIcon freeData)
        {
            // Height must be 2 to 4, and Pos must fall within that height's row.
            m_listFGPlayer[index].Play((CFreeWildPlayer.enuFreeType)freeData.Height, m_FreeMap[freeData.Height-2][freeData.Pos]);
        }

        public void Show_FreeWild()
        {
            for (int i = 0; i < m_listFGPlayer.Count; ++i)
            {
                // Only players in use switch to their still picture; they then stay non-idle until
                // Idle_FreeWild.
                if(!m_listFGPlayer[i].IsIdle())
                    m_listFGPlayer[i].Play(CFreeWildPlayer.enuFreeType.ShowSlot);
            }
        }

        public void Idle_FreeWild()
        {
            for (int i = 0; i < m_listFGPlayer.Count; ++i)
            {
                m_listFGPlayer[i].Play(CFreeWildPlayer.enuFreeType.Idle);
            }
        }

        public void Play_SuperWild(SuperWildData.SSuperWild swData)
        {
            // God selects the player, and Index and Size are passed to it as given.
            m_listSWPlayer[swData.God].Play(swData.Index, swData.Size);
        }

        public void Idle_SuperWild()
        {
            for (int i = 0; i < m_listSWPlayer.Count; ++i)
			{
                m_listSWPlayer[i].Stop();
			}
        }

        public void Show_SuperWild()
        {
            for(int i = 0;i < m_listSWPlayer.Count; i ++)
            {
                m_listSWPlayer[i].ShowSlot();
            }
        }
    }
}

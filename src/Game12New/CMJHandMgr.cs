/*
 * Drives the local player's on-screen hand: thirteen tile slots, a separate drawn-tile slot, up to
 * four meld groups and a finger animation shown while drawing. Each public Play method sets
 * m_iStep and resets m_iTickTime; Update then advances one tick per frame, runs the timed sequence
 * for that step and sets m_iStep back to 0 when it finishes. Tile faces come from
 * m_Main.m_DataMgr.m_PlayerData.m_listHand, where index 13 is treated as the drawn tile, and a
 * tile gets SetDora(true) when its 編號 is in m_listBaby. Hover and click events arrive on per-slot
 * collider objects whose names are parsed as slot indices. A click either toggles a tile during
 * the change phase or reports the chosen slot to the game panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    public class CMJHandMgr : MonoBehaviour
    {
        /// <summary>
        /// Pairs a slot's tile view with its own hover/click collider, so input can be switched on
        /// or off without hiding the tile.
        /// </summary>
        [System.Serializable]
        public struct SHandMJ
        {
            public CMahjong mMJ;
            public GameObject mCollider;
        }

        public Game12New.Game12Main m_Main;
        public UIWidget m_wiMJBase;
        public List<SHandMJ> m_HandMJs = new List<SHandMJ>();
        public SHandMJ m_DrawMJ;
        public CMJGroup[] m_MJGroups = new CMJGroup[4];
        public GameObject m_goHand;
        public UISprite m_spThumb;
        public CMahjong m_FingerMJ;
        /// <summary>
        /// Shared selection index. The gun and eat menu steps cycle it, and a click in the
        /// Player_Action phase overwrites it with the clicked slot index.
        /// </summary>
        public int m_iSelect = 0;
        private UISprite m_spListen;

        private CDrawFinger m_DrawFinger;

        /// <summary>
        /// Number of meld groups laid out by the last SetHandMJ call. The menu steps skip the first
        /// m_iGroupIndex * 3 slots on this basis.
        /// </summary>
        private int m_iGroupIndex = 0;
        /// <summary>
        /// Slot indices picked during the change phase. GetChangeCard reports each of them as 0.
        /// </summary>
        private List<int> m_listChange = new List<int>();

        //階段:0關閉、1發牌、2抽牌、3換牌結束、4胡砲選單、5吃選單、6切換、7補桿
        private int m_iStep = 0;
        /// <summary>
        /// Frame counter for the current step. Each Play method resets it to 0 before setting
        /// m_iStep.
        /// </summary>
        private int m_iTickTime = 0;

        /// <summary>
        /// Both handlers parse the collider GameObject's name with int.Parse, so every collider
        /// name must be the slot's index, with 13 for the drawn slot, or the parse throws.
        /// </summary>
        void Awake()
        {
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                UIEventListener.Get(m_HandMJs[i].mCollider).onHover += OnMJHover;
                UIEventListener.Get(m_HandMJs[i].mCollider).onClick += OnHandMJClick;
                // Colliders sit one INT_MJ_WIDTH apart, matching the x positions that PlayDeal and
                // SetHandMJ give the tiles. Assigning a Vector2 sets the local z to 0.
                m_HandMJs[i].mCollider.transform.localPosition = new Vector2(Game12Main.INT_MJ_WIDTH * i, 0);
                m_HandMJs[i].mCollider.SetActive(false);
            }

            UIEventListener.Get(m_DrawMJ.mCollider).onHover += OnMJHover;
            UIEventListener.Get(m_DrawMJ.mCollider).onClick += OnHandMJClick;
            m_DrawMJ.mCollider.SetActive(false);
            m_DrawMJ.mMJ.gameObject.SetActive(false);

            // The finger stays hidden until PlayDraw or PlayRubbing shows it.
            m_DrawFinger = new CDrawFinger(m_goHand, m_spThumb, m_FingerMJ);
            m_DrawFinger.SetActive(false);
        }

        //===================================================
        //主執行續
        //===================================================
        void Update()
        {
            //關閉
            if (m_iStep == 0)
            {
                // Step 0 is idle. Every sequence below ends by returning here without incrementing
                // the tick.
                return;
            }
            //發牌
            else if (m_iStep == 1)
            {
                // Ticks 0 to 12 reveal one slot per frame in order. Ticks 13 to 19 only count, and
                // tick 20 ends the deal.
                if (m_iTickTime < 13)
                {
                    m_HandMJs[m_iTickTime].mMJ.gameObject.SetActive(true);
                }
                else if (m_iTickTime == 20)
                {
                    //變背面
                    for (int i = 0, max = m_HandMJs.Count; i < max; i++)
                    {
                        m_HandMJs[i].mMJ.SetMahjong("00", true);
                        m_HandMJs[i].mMJ.SetDora(false);
                    }

                    // Clearing the step before returning stops the deal from repeating on later
                    // frames.
                    m_iStep = 0;
                    m_Main.PlaySound(6);
                    return;
                }

                m_iTickTime++;
            }
            //抽牌
            else if (m_iStep == 2)
            {
                // The finger is ticked on frames 0 to 10, and its sprite changes at ticks 7 and
                // 10. Tick 20 reveals the drawn tile.
                if (m_iTickTime <= 10)
                {
                    m_DrawFinger.Tick(m_iTickTime);
                }
                else if (m_iTickTime == 20)
                {
                    m_DrawFinger.SetActive(false);
                    m_Main.PlaySound(31);
                    // Reads hand entry 13, so the hand data must hold 14 entries while this step
                    // runs.
                    m_DrawMJ.mMJ.SetMahjong(m_Main.m_DataMgr.m_PlayerData.m_listHand[13].名稱, true);
                    m_DrawMJ.mMJ.SetDora(m_Main.m_DataMgr.m_listBaby.Contains(m_Main.m_DataMgr.m_PlayerData.m_listHand[13].編號));
                    m_DrawMJ.mMJ.gameObject.SetActive(true);
                    // Control passes to the game panel's action phase once the drawn tile is
                    // visible.
                    m_Main.m_GamePanel.SetStep(CGamePanel.enuStep.Player_Action);
                    m_iStep = 0;
                    return;
                }
                m_iTickTime++;
            }
            //換牌結束
            else if (m_iStep == 3)
            {
                // Waits 15 frames, so the faces set by PlayChangeEnd stay visible before the slots
                // are turned back over.
                if (m_iTickTime == 15)
                {
                    //變背面
                    for (int i = 0, max = m_HandMJs.Count; i < max; i++)
                    {
                        m_HandMJs[i].mMJ.SetMahjong("00", true);
                        m_HandMJs[i].mMJ.SetDora(false);
                    }

                    m_Main.PlaySound(6);
                    m_iStep = 0;
                    return;
                }

                m_iTickTime++;
            }
            //胡砲選單
            else if (m_iStep == 4)
            {
                // The lift is applied only on tick 0 of each cycle. The rest of the cycle just
                // counts.
                if (m_iTickTime == 0)
                {
                    // Starts after the slots taken by meld groups, which assumes the groups come
                    // first in the hand. The loop runs through index 13, which MoveMJ maps to the
                    // drawn tile.
                    for (int i = m_iGroupIndex * 3; i < 14; i++)
                    {
                        // Lifts every slot whose 編號 matches the selected gun entry's iNum and
                        // lowers all the others.
                        if (m_Main.m_DataMgr.m_PlayerData.m_listHand[i].編號 == m_Main.m_DataMgr.m_listGun[m_iSelect].iNum)
                        {
                            MoveMJ(i, true);
                        }
                        else
                        {
                            MoveMJ(i, false);
                        }
                    }
                }

                m_iTickTime++;
                // Each selection is held for 31 frames (ticks 0 to 30) and then wraps. For
                // example, with three gun entries the selection goes 0, 1, 2, 0.
                if (m_iTickTime > 30)
                {
                    m_iTickTime = 0;
                    m_iSelect++;
                    if (m_iSelect >= m_Main.m_DataMgr.m_listGun.Count)
                    {
                        m_iSelect = 0;
                    }
                }
            }
            //吃選單
            else if (m_iStep == 5)
            {
                if (m_iTickTime == 0)
                {
                    // The data manager returns the slot indices for eat option m_iSelect.
                    List<int> listIndex = m_Main.m_DataMgr.GetEatIndex(m_iSelect);
                    // Stops before 13, so the drawn tile never takes part in an eat highlight.
                    for (int i = m_iGroupIndex * 3; i < 13; i++)
                    {
                        if (listIndex.Contains(i))
                        {
                            MoveMJ(i, true);
                        }
                        else
                        {
                            MoveMJ(i, false);
                        }
                    }
                }

                m_iTickTime++;
                if (m_iTickTime > 30)
                {
                    m_iTickTime = 0;
                    m_iSelect++;
                    if (m_iSelect >= m_Main.m_DataMgr.m_listEat.Count)
                    {
                        m_iSelect = 0;
                    }
                }
            }
            //切換
            else if (m_iStep == 6)
            {
                if (m_iTickTime == 15)
                {
                    // Grows the base back from 0 to 1, the reverse of the shrink that PlaySwitch
                    // starts.
                    CWidgetTween.PlayScale(m_wiMJBase, 0, 1, 10);

                    m_iStep = 0;
                    return;
                }
                m_iTickTime++;
            }
            //補桿
            else if (m_iStep == 7)
            {
                // Uses the same finger timing as step 2, but ends in Player_Rubbing without
                // revealing a drawn tile.
                if (m_iTickTime <= 10)
                {
                    m_DrawFinger.Tick(m_iTickTime);
                }
                else if (m_iTickTime == 20)
                {
                    m_DrawFinger.SetActive(false);
                    m_Main.m_GamePanel.SetStep(CGamePanel.enuStep.Player_Rubbing);
                    m_iStep = 0;
                    return;
                }
                m_iTickTime++;
            }
        }

        /// <summary>
        /// 發牌
        /// </summary>
        public void PlayDeal()
        {
            // Sets all tile and group depths to 4 before dealing.
            SetDepth(4);
            // Clears earlier change picks, so GetChangeCard starts from an unchanged hand.
            m_listChange.Clear();

            // Each hand entry is mapped to the slot at the same index.
            for (int i = 0, max = m_Main.m_DataMgr.m_PlayerData.m_listHand.Count; i < max; i++)
            {
                m_HandMJs[i].mMJ.SetMahjong(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].名稱, true);
                m_HandMJs[i].mMJ.SetPos(Game12Main.INT_MJ_WIDTH * i, 0);
                // Slots start hidden so that step 1 can reveal them one per frame.
                m_HandMJs[i].mMJ.gameObject.SetActive(false);

                if (m_Main.m_DataMgr.m_listBaby.Contains(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].編號))
                {
                    m_HandMJs[i].mMJ.SetDora(true);
                }
                else
                {
                    m_HandMJs[i].mMJ.SetDora(false);
                }
            }

            for (int i = 0; i < m_MJGroups.Length; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }
            m_DrawMJ.mMJ.gameObject.SetActive(false);

            // Starts step 1 in Update.
            m_iTickTime = 0;
            m_iStep = 1;
        }

        /// <summary>
        /// 換牌開啟滑鼠偵測
        /// </summary>
        public void PlayChangeCard()
        {
            // Enables every slot collider, so clicks reach OnHandMJClick and toggle tiles in the
            // ChangeCard phase.
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                m_HandMJs[i].mCollider.SetActive(true);
            }
        }

        /// <summary>
        /// 結束換牌
        /// </summary>
        public void PlayChangeEnd()
        {
            // Refreshes faces from the hand data, which by now holds the replacement tiles. Step 3
            // then turns them face-down after 15 frames.
            for (int i = 0, max = m_Main.m_DataMgr.m_PlayerData.m_listHand.Count; i < max; i++)
            {
                m_HandMJs[i].mMJ.SetMahjong(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].名稱, true);

                if (m_Main.m_DataMgr.m_listBaby.Contains(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].編號))
                {
                    m_HandMJs[i].mMJ.SetDora(true);
                }
                else
                {
                    m_HandMJs[i].mMJ.SetDora(false);
                }
            }

            m_iTickTime = 0;
            m_iStep = 3;
            m_Main.PlaySound(6);
        }

        /// <summary>
        /// Shows the finger holding the incoming tile and starts step 2. The tile itself appears on
        /// tick 20.
        /// </summary>
        public void PlayDraw(bool bOnlyDiscard = false)
        {
            m_Main.PlaySound(6);
            // The number is formatted with D2, so an 編號 of 7 becomes "07".
            m_DrawFinger.PlayDraw(m_Main.m_DataMgr.m_PlayerData.m_listHand[13].編號);

            //不顯示出牌動作
            m_Main.m_GamePanel.m_bOnlyDiscard = bOnlyDiscard;

            // Starts step 2 in Update.
            m_iTickTime = 0;
            m_iStep = 2;
        }

        public void PlayRubbing()
        {
            m_Main.m_GamePanel.m_bOnlyDiscard = false;
            // Passing 0 gives the finger tile the face "00".
            m_DrawFinger.PlayDraw(0);
            m_iTickTime = 0;
            m_iStep = 7;
        }

        public void OpenDiscard()
        {
            // Only visible slots get a collider, so slots hidden by meld groups stay unclickable.
            // The drawn slot is always enabled.
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                if (m_HandMJs[i].mMJ.gameObject.activeSelf)
                {
                    m_HandMJs[i].mCollider.SetActive(true);
                }
            }
            m_DrawMJ.mCollider.SetActive(true);
        }

        public void PlayDiscard()
        {
            m_Main.PlaySound(8);
            m_DrawMJ.mMJ.gameObject.SetActive(false);
            // Re-lays the whole hand from the updated data after the discard.
            SetHandMJ(m_Main.m_DataMgr.m_PlayerData.m_listHand, true);
        }

        public void PlayGunSelect()
        {
            // CloseBtn sets m_iStep to 0 and lowers every tile, so it must run before step 4 is
            // set.
            CloseBtn();

            m_iTickTime = 0;
            m_iSelect = 0;
            m_iStep = 4;
        }

        public void PlayEatSelect()
        {
            // Same order as PlayGunSelect: CloseBtn resets the step, so it has to come before step
            // 5 is set.
            CloseBtn();

            m_iTickTime = 0;
            m_iSelect = 0;
            m_iStep = 5;
        }

        public void CloseSelect()
        {
            // Only stops the cycling. Tiles that are lifted stay up until CloseBtn or MoveMJ
            // lowers them.
            m_iStep = 0;
        }

        public void PlaySwitch()
        {
            // Turns every slot face-down and clears dora, and hides the groups before the base
            // shrinks.
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                m_HandMJs[i].mMJ.SetMahjong("00", true);
                m_HandMJs[i].mMJ.SetDora(false);
            }
            for (int i = 0, max = m_MJGroups.Length; i < max; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }

            // Shrinks the base from 1 to 0. Step 6 grows it back after 15 frames.
            CWidgetTween.PlayScale(m_wiMJBase, 1, 0, 10);

            m_iTickTime = 0;
            m_iStep = 6;
        }
        
        public void CloseBtn()
        {
            // Also cancels any running step or menu cycle.
            m_iStep = 0;
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                m_HandMJs[i].mCollider.SetActive(false);
                MoveMJ(i, false);
            }
            // The drawn tile is lowered only when its collider was enabled.
            if (m_DrawMJ.mCollider.activeSelf)
            {
                m_DrawMJ.mCollider.SetActive(false);
                MoveMJ(13, false);
            }
        }

        /// <summary>
        /// Lays out tiles from a list of up to 14 entries. An entry with 狀態 0 is a loose tile at
        /// its own index. A non-zero 狀態 starts a three-entry meld that fills one CMJGroup and hides
        /// those three slots. Index 13 is the drawn tile. A non-zero 狀態 needs two more entries
        /// after it, and at most four groups fit.
        /// </summary>
        public void SetHandMJ(List<MGObject> MGObjs, bool bStand = true)
        {
            m_iGroupIndex = 0;

            for (int i = 0, nGroupW = 0; i < MGObjs.Count; i++)
            {
                MGObject mg = MGObjs[i];

                //最右邊為抽牌牌
                if (i == 13)
                {
                    m_DrawMJ.mMJ.SetMahjong(mg.名稱, bStand);
                    m_DrawMJ.mMJ.SetDora(m_Main.m_DataMgr.m_listBaby.Contains(mg.編號));
                }
                //非組合
                else if (mg.狀態 == 0)
                {
                    m_HandMJs[i].mMJ.SetMahjong(mg.名稱, bStand);
                    m_HandMJs[i].mMJ.SetPos(Game12Main.INT_MJ_WIDTH * i, 0);
                    m_HandMJs[i].mMJ.SetDora(m_Main.m_DataMgr.m_listBaby.Contains(mg.編號));
                }
                //組合
                else
                {
                    // Joins the three 名稱 values. For example, "07", "07" and "07" give "070707".
                    string sName = MGObjs[i].名稱 + MGObjs[i + 1].名稱 + MGObjs[i + 2].名稱;

                    m_MJGroups[m_iGroupIndex].SetGroup(mg.狀態, sName);
                    m_MJGroups[m_iGroupIndex].SetDora(
                        m_Main.m_DataMgr.m_listBaby.Contains(MGObjs[i].編號),
                        m_Main.m_DataMgr.m_listBaby.Contains(MGObjs[i+1].編號),
                        m_Main.m_DataMgr.m_listBaby.Contains(MGObjs[i + 2].編號));
                    // Groups run rightward from -40, each one 5 units past the previous group's
                    // width. For example, two groups with iGroupW 90 sit at -40 and 55.
                    m_MJGroups[m_iGroupIndex].SetPos(-40 + nGroupW, 0);
                    nGroupW += m_MJGroups[m_iGroupIndex].iGroupW + 5;
                    m_iGroupIndex++;

                    m_HandMJs[i].mMJ.gameObject.SetActive(false);
                    m_HandMJs[i + 1].mMJ.gameObject.SetActive(false);
                    m_HandMJs[i + 2].mMJ.gameObject.SetActive(false);


                    // Together with the loop's own increment this skips the whole meld, three
                    // entries in total.
                    i += 2;
                }
            }

            //沒有抽牌牌
            if(MGObjs.Count == 13)
            {
                // Loose slots and the drawn tile are not set active in this method; their
                // visibility stays as earlier steps left it.
                m_DrawMJ.mMJ.gameObject.SetActive(false);
            }

            // Hides the groups left over from an earlier layout that had more melds.
            for (int i = m_iGroupIndex; i < m_MJGroups.Length; i++)
            {
                m_MJGroups[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns one value per hand entry: 0 for a slot picked in the change phase, otherwise the
        /// tile's 編號. For example, numbers 3, 5 and 9 with slot 1 picked give 3, 0, 9.
        /// </summary>
        public List<int> GetChangeCard()
        {
            List<int> listVal = new List<int>();
            for (int i = 0, max = m_Main.m_DataMgr.m_PlayerData.m_listHand.Count; i < max; i++)
            {
                if (m_listChange.Contains(i))
                {
                    listVal.Add(0);
                }
                else
                {
                    listVal.Add(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].編號);
                }
            }
            return listVal;
        }

        public void SetDepth(int iDepth)
        {
            for (int i = 0, max = m_HandMJs.Count; i < max; i++)
            {
                m_HandMJs[i].mMJ.SetDepth(iDepth);
            }
            for (int i = 0, max = m_MJGroups.Length; i < max; i++)
            {
                m_MJGroups[i].SetDepth(iDepth);
            }
            m_DrawMJ.mMJ.SetDepth(iDepth);

            // The listen sprite is fetched from the game panel on first use and then cached.
            if (m_spListen == null)
            {
                m_spListen = m_Main.m_GamePanel.m_goListen_Player.GetComponent<UISprite>();
            }

            m_spListen.depth = iDepth;
        }

        /// <summary>
        /// 浮動mj
        /// </summary>
        /// <param name="go"></param>
        /// <param name="bHover"></param>
        private void OnMJHover(GameObject go, bool bHover)
        {
            MoveMJ(int.Parse(go.name), bHover);
        }

        /// <summary>
        /// 浮動mj
        /// </summary>
        /// <param name="index"></param>
        /// <param name="bUp"></param>
        private void MoveMJ(int index, bool bUp)
        {
            // Index 13 refers to the drawn tile. Indices 0 to 12 refer to the hand slots.
            Transform trMJ;

            if (index == 13)
            {
                trMJ = m_DrawMJ.mMJ.transform;
            }
            else
            {
                trMJ = m_HandMJs[index].mMJ.transform;
            }

            if (bUp)
            {
                // Raising only when below 25 keeps repeated hover events from moving the tile.
                // Assigning a Vector2 also resets the local z to 0.
                if (trMJ.localPosition.y < 25f)
                {
                    trMJ.localPosition = new Vector2(trMJ.localPosition.x, 25f);
                }
            }
            else
            {
                if(trMJ.localPosition.y != 0)
                {
                    trMJ.localPosition = new Vector2(trMJ.localPosition.x, 0);
                }
            }
        }

        /// <summary>
        /// 滑鼠點下牌
        /// </summary>
        /// <param name="go"></param>
        private void OnHandMJClick(GameObject go)
        {
            // Hotkeys pass colliders directly, so inactive ones are filtered out here.
            if(!go.activeSelf)
            {
                return;
            }
            int i = int.Parse(go.name);

            //換牌回合
            if (m_Main.m_GamePanel.m_eStep == CGamePanel.enuStep.ChangeCard)
            {
                //不能加抽牌牌
                if (i == 13)
                {
                    return;
                }

                //變白牌
                if (m_listChange.Contains(i))
                {
                    // Unpicking restores the real face and its dora mark from the hand data.
                    m_HandMJs[i].mMJ.SetMahjong(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].名稱, true);   
                    m_HandMJs[i].mMJ.SetDora(m_Main.m_DataMgr.m_listBaby.Contains(m_Main.m_DataMgr.m_PlayerData.m_listHand[i].編號));
                    m_listChange.Remove(i);
                }
                else
                {
                    // Picking shows the tile as "00" and records the slot for GetChangeCard.
                    m_HandMJs[i].mMJ.SetMahjong("00", true);
                    m_HandMJs[i].mMJ.SetDora(false);
                    m_listChange.Add(i);
                }
                m_Main.PlaySound(6);
            }
            else if (m_Main.m_GamePanel.m_eStep == CGamePanel.enuStep.Player_Action)
            {
                // Records the clicked slot index in m_iSelect before calling the panel's
                // draw-button handler.
                m_iSelect = i;
                m_Main.m_GamePanel.OnBtnDrawClick();
            }
        }

        /// <summary>
        /// Maps keys 1 to 9, 0, minus, equals and backslash to slots 0 to 12. It goes through
        /// OnHandMJClick, so the active check and phase rules still apply.
        /// </summary>
        private void UpdateHotKey()
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                OnHandMJClick(m_HandMJs[0].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                OnHandMJClick(m_HandMJs[1].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                OnHandMJClick(m_HandMJs[2].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                OnHandMJClick(m_HandMJs[3].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha5))
            {
                OnHandMJClick(m_HandMJs[4].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha6))
            {
                OnHandMJClick(m_HandMJs[5].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha7))
            {
                OnHandMJClick(m_HandMJs[6].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha8))
            {
                OnHandMJClick(m_HandMJs[7].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha9))
            {
                OnHandMJClick(m_HandMJs[8].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Alpha0))
            {
                OnHandMJClick(m_HandMJs[9].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Minus))
            {
                OnHandMJClick(m_HandMJs[10].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Equals))
            {
                OnHandMJClick(m_HandMJs[11].mCollider);
            }
            if (Input.GetKeyUp(KeyCode.Backslash))
            {
                OnHandMJClick(m_HandMJs[12].mCollider);
            }
        }

        /// <summary>
        /// Drives the finger animation: one GameObject to show or hide, a sprite that changes by
        /// tick, and the tile the finger holds.
        /// </summary>
        public class CDrawFinger
        {
            private GameObject m_go;
            private UISprite m_spFinger;
            private CMahjong m_MJ;

            public CDrawFinger(GameObject obj, UISprite spFinger, CMahjong MJ)
            {
                m_go = obj;
                m_spFinger = spFinger;
                m_MJ = MJ;
            }

            public void SetActive(bool bActive)
            {
                m_go.SetActive(bActive);
            }

            public void PlayDraw(int iNum)
            {
                SetActive(true);
                // Each draw restarts from the first sprite, and Tick then moves to the later
                // sprites.
                m_spFinger.spriteName = "master01";
                
                // D2 formatting gives two digits, so 0 becomes "00" and 12 stays "12".
                m_MJ.SetMahjong(iNum.ToString("D2"), true);
            }

            /// <summary>
            /// Only ticks 7 and 10 change the sprite. Other tick values leave it as it is.
            /// </summary>
            public void Tick(int iTick)
            {
                //伸出
                if(iTick == 7)
                {
                    m_spFinger.spriteName = "master02";
                }
                //收進
                else if (iTick == 10)
                {
                    m_spFinger.spriteName = "master03";
                }
            }
        }
    }
}

/*
 * Plays the win-line presentation on a grid of line nodes and slot animations, driven by a step
 * machine. SetIcon records the icon-0 slots (or, in bonus mode, the snake groups they fall in) and
 * mirrors the layer when bonus mode changes. PlayLine then enters Snake, which turns those slots
 * into the current line's icon before Normal draws each line. Tick, called from outside, runs the
 * fade and in Normal advances one line's walk every other call. Slot and snake finish callbacks
 * move a shared counter that moves the steps on, and ReSnake reverts the slots between icon types
 * and at the end.
 */
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game34
{
    public class CLineManager : MonoBehaviour
    {
        /// <summary>
        /// Snake turns the icon-0 slots into the current line's icon, Normal draws lines, ReSnake
        /// reverts those slots, Horse waits on icon-9 slot animations, and Idle is done.
        /// </summary>
        private enum enuStep
        {
            Idle,
            Horse,
            Snake,
            Normal,
            ReSnake,
        }

        public Game34Main m_Main;
        private bool m_bBonus;
        public bool _bBonus
        {
            get { return m_bBonus; }
            set
            {
                if (m_bBonus != value)
                {
                    m_bBonus = value;
                    SetBonus(m_bBonus);
                }
            }
        }
        public List<CLineNode> m_listNodes = new List<CLineNode>();
        public List<CAniSlot> m_listAniSlot = new List<CAniSlot>();
        public List<CBonusSnake> m_listBonusSnake = new List<CBonusSnake>();
        /// <summary>Set in the scene: odds of a win line by icon * CGameData.MAX_LINE + length - 1, times the line bet.</summary>
        public int[] m_aryLineOdds;
        /// <summary>Set in the scene: odds of the sky horses by their number, times the line bet.</summary>
        public int[] m_aryHorseOdds;
        private enuStep m_eStep = enuStep.Normal;
        /// <summary>
        /// Slot indices holding icon 0 in normal mode; in bonus mode it holds distinct bonus snake
        /// groups 0 to 3 instead.
        /// </summary>
        private List<int> m_listSnake = new List<int>();
        private List<LineData> m_listLineData;
        /// <summary>
        /// Path of node indices for the small-line walk: the top is the node whose next piece
        /// lights next, and a node is popped once all its pieces are shown.
        /// </summary>
        private Stack<int> m_StackNode = new Stack<int>();
        private bool m_bPlaying = false;
        private bool m_bPlayLine = false;
        private bool m_bPlayingAniSlot = false;
        private bool m_bPlayAniSlot = false;
        private int m_iTickTime;
        /// <summary>
        /// Shared counter: counted down as line or horse slot animations end, and counted up toward
        /// the snake count during Snake and ReSnake.
        /// </summary>
        private int m_iSlotPlayCount;
        private UIWidget m_widget;
        private bool m_bFadeOut = false;
        private AudioSource m_SoundWild;

        private void Start()
        {
            m_widget = GetComponent<UIWidget>();
            ClearLine();

            for (int i = 0; i < m_listAniSlot.Count; ++i)
            {
                m_listAniSlot[i].onAniSlotEnd += onAniSlotEnd;
            }
            // Needs at least four bonus snakes; all of them report to one handler that counts by
            // step.
            m_listBonusSnake[0].OnFinish += OnBonusSnakeEnd;
            m_listBonusSnake[1].OnFinish += OnBonusSnakeEnd;
            m_listBonusSnake[2].OnFinish += OnBonusSnakeEnd;
            m_listBonusSnake[3].OnFinish += OnBonusSnakeEnd;
        }

        public void ClearLine()
        {
            for (int i = 0; i < m_listNodes.Count; ++i)
            {
                m_listNodes[i].Reset();
            }
        }

        public void ResetAniSlot()
        {
            for (int i = 0; i < m_listAniSlot.Count; ++i)
            {
                m_listAniSlot[i].Reset();
            }
        }

        public bool IsPlaying()
        {
            // Busy until the step machine reaches Idle and the fade-out has finished.
            return m_eStep != enuStep.Idle || m_bFadeOut;
        }

        #region 紅線玩法

        private int m_iLineIndex;
        private int m_iIconType;
        private int m_iNodeIndex;
        public void Tick()
        {
            // The fade runs on every call, even after play has stopped, so the layer keeps fading
            // while Idle.
            UpdateFadeOut();

            if(m_bPlaying == false)
            {
                return;
            }

            switch (m_eStep)
            {
                case enuStep.Normal:
                    if (m_bPlayLine == false)
                    {
                        return;
                    }

                    // Lines advance only on even ticks, so the walk takes one step every two
                    // calls.
                    if (m_iTickTime % 2 == 0)
                    {
                        while (true)
                        {
                            m_Main.PlaySound(6);
                            // First step of a line: draw it big, start the walk from its last node
                            // and add its score once.
                            if (m_iTickTime == 0)
                            {
                                ShowBigGreenLine(m_iLineIndex);

                                m_iNodeIndex = m_StackNode.Peek();

                                m_Main.m_Score.AddScore(m_listLineData[m_iLineIndex].iScore);
                                // When the line's end node is past 19 (or below 2 in bonus mode)
                                // the walk does not start on this step.
                                if ((!m_bBonus && m_iNodeIndex > 19) || (m_bBonus && m_iNodeIndex < 2))
                                {
                                    break;
                                }
                            }

                            // True means a lit piece reached a node outside the walkable range,
                            // which ends this step; false means the top node had no pieces left
                            // and was popped, so the loop goes on from the node below.
                            if (ShowNextSmallLine(m_StackNode.Peek()))
                            {
                                break;
                            }

                            // An empty stack means every branch from the line's end has been lit,
                            // and Peek would fail on the next pass.
                            if(m_StackNode.Count == 0)
                            {
                                CheckNextLine();
                                return;
                            }
                        }
                    }

                    ++m_iTickTime;
                    break;
            }
        }

        /// <summary>
        /// Must run before PlayLine: it sets bonus mode, which moves the layer, and fills the snake
        /// list that Snake and ReSnake use.
        /// </summary>
        public void SetIcon(List<int> listIcon, bool bBonus)
        {
            m_listSnake.Clear();

            _bBonus = bBonus;

            int iBonusSnakeIndex = -1;
            for (int i = 0; i < listIcon.Count; ++i)
            {
                m_listAniSlot[i].Reset();
                if (!_bBonus)
                {
                    if (listIcon[i] == 0)
                    {
                        m_listSnake.Add(i);
                    }
                }
                else
                {
                    if (listIcon[i] == 0)
                    {
                        // Several icon-0 slots in one group add that group once; slots outside 2
                        // to 19 map to -1 and are ignored.
                        iBonusSnakeIndex = GetBonusSnakeIndex(i);
                        if (iBonusSnakeIndex != -1 && m_listSnake.Contains(iBonusSnakeIndex) == false)
                        {
                            m_listSnake.Add(iBonusSnakeIndex);
                        }
                    }
                }
            }
        }

        public void PlayLine(List<LineData> listLines)
        {
            m_listLineData = listLines;
            m_iLineIndex = 0;

            m_bPlaying = true;
            m_iIconType = -1;
            SetStep(enuStep.Snake);
        }

        /// <summary>
        /// Counts the icon-9 slots as they start; each end event re-enables that slot's bar, and
        /// the last one moves the machine to Idle.
        /// </summary>
        public void PlayHorse(List<int> iconData)
        {
            m_iSlotPlayCount = 0;
            for (int i = 0; i < iconData.Count; ++i)
            {
                if (iconData[i] == 9)
                {
                    ++m_iSlotPlayCount;
                    PlayAniSlot(i, 9);
                }
            }
            SetStep(enuStep.Horse);
        }

        public void PlayAniSlot(int index, int iconType, int iTransIcon = 0)
        {
            // In bonus mode a slot inside an active snake group is not animated; the decrement
            // cancels the caller's count for it, so that slot is not waited for.
            if(_bBonus)
            {
                if(m_listSnake.Contains(GetBonusSnakeIndex(index)))
                {
                    --m_iSlotPlayCount;
                    return;
                }
            }

            m_listAniSlot[index].Play(iconType, 1, iTransIcon);
            m_Main.m_BarMgr.SetSlotEnabled(index, false);
        }

        public void PlayAllSlot(int iconType)
        {
            for (int i = 0; i < m_listAniSlot.Count; ++i)
            {
                PlayAniSlot(i, iconType);
            }
        }

        public void PlayBecomBonus(List<int> listIcon)
        {
            for(int i = 0; i < m_listAniSlot.Count; ++i)
            {
                m_listAniSlot[i].PlayBonus(listIcon[i]);
            }
        }

        /// <summary>
        /// Clears every node and the stack, draws the line's pieces between consecutive slot
        /// locations, and seeds the walk with the last location.
        /// </summary>
        private void ShowBigGreenLine(int lineIndex)
        {
            m_StackNode.Clear();
            ClearLine();

            List<int> listLoc = m_listLineData[lineIndex].listSlotLoc;
            for (int i = 0; i < listLoc.Count - 1; ++i)
            {
                m_listNodes[listLoc[i]].ShowLineBig(listLoc[i + 1]);
            }
            m_StackNode.Push(listLoc[listLoc.Count - 1]);
        }

        private void ShowBigPurpleLine(int lineIndex)
        {
            List<int> listLoc = m_listLineData[lineIndex].listSlotLoc;
            for (int i = 0; i < listLoc.Count - 1; ++i)
            {
                m_listNodes[listLoc[i]].ShowLineBigPurple(listLoc[i + 1]);
            }
        }

        /// <summary>
        /// Advances the given node's cursor; a reached node inside the range is pushed and walked
        /// into at once, so one call can light a chain. For example, nodes 3 → 7 → 22 light two
        /// pieces and return true at 22 in normal mode.
        /// </summary>
        private bool ShowNextSmallLine(int iNodeIndex)
        {
            m_iNodeIndex = m_listNodes[iNodeIndex].ShowLineSmall();
            if (m_iNodeIndex != -1)
            {
                if ((!m_bBonus && m_iNodeIndex < 20) || (m_bBonus && m_iNodeIndex > 1))
                {
                    m_StackNode.Push(m_iNodeIndex);
                    return ShowNextSmallLine(m_iNodeIndex);
                }
            }
            else
            {
                int temp = m_StackNode.Pop();
                return false;
            }
            return true;
        }

        private void SetBonus(bool bBonus)
        {
            if(bBonus)
            {
                // Bonus mode mirrors the layer about its vertical axis and shifts it from x 560 to
                // x 1000.
                transform.localEulerAngles = new Vector3(0, 180, 0);
                transform.localPosition = new Vector2(1000, -327);
            }
            else
            {
                transform.localEulerAngles = Vector3.zero;
                transform.localPosition = new Vector2(560, -327);
            }
        }

        /// <summary>
        /// Called when a line's walk is done, and again from onAniSlotEnd when a wait it caused
        /// ends.
        /// </summary>
        private void CheckNextLine()
        {
            //先判斷線是否已經都完畢
            if (m_iLineIndex >= m_listLineData.Count - 1)
            {
                if(m_bPlayLine)
                {
                    // The last line is redrawn purple once; clearing m_bPlayLine marks the walk as
                    // finished in both branches.
                    ShowBigPurpleLine(m_iLineIndex);
                    m_bPlayLine = false;
                }

                if (m_bPlayingAniSlot)
                {
                    return;
                }
                else
                {
                    m_bPlaying = false;

                    SetStep(enuStep.ReSnake);
                }
            }
            else
            {
                if(m_bPlayLine)
                {
                    m_bPlayLine = false;
                }

                //判斷是否還在播著轉動的格子，還有的話等格到轉完成
                if (m_iIconType != m_listLineData[m_iLineIndex + 1].iconType && m_bPlayingAniSlot)
                {
                    return;
                }

                ++m_iLineIndex;
                SetStep(enuStep.ReSnake);
            }
        }

        /// <summary>
        /// Entering a step resets the tick counter; some steps chain straight into another step by
        /// calling back in.
        /// </summary>
        private void SetStep(enuStep eStep)
        {
            m_eStep = eStep;
            m_iTickTime = 0;
            switch (m_eStep)
            {
                case enuStep.Horse:
                    break;
                case enuStep.Snake:
                    if (!_bBonus)
                    {
                        // A new icon type animates every snake slot into it and waits in Snake;
                        // with no new type or no snake slots it falls through to Normal.
                        if (m_iIconType != m_listLineData[m_iLineIndex].iconType)
                        {
                            m_iIconType = m_listLineData[m_iLineIndex].iconType;

                            m_bPlayAniSlot = true;

                            if (m_listSnake.Count != 0)
                            {
                                m_iSlotPlayCount = 0;
                                for (int i = 0; i < m_listSnake.Count; ++i)
                                {
                                    PlayAniSlot(m_listSnake[i], 0, m_iIconType);
                                }
                                m_Main.PlaySound(13);

                                break;
                            }
                        }
                    }
                    else
                    {
                        if (m_iIconType != m_listLineData[m_iLineIndex].iconType)
                        {
                            m_iIconType = m_listLineData[m_iLineIndex].iconType;
                            m_bPlayAniSlot = true;
                        }
                        // Bonus snakes fade in only on the first line and stay for the rest, with
                        // a looped sound held until ReSnake stops it.
                        if (m_iLineIndex == 0 && m_listSnake.Count != 0)
                        {
                            m_iSlotPlayCount = 0;
                            for (int i = 0; i < m_listSnake.Count; ++i)
                            {
                                m_listBonusSnake[m_listSnake[i]].FadeIn(4);
                            }
                            m_SoundWild = SoundPlayer.PlaySound(m_Main.m_arySound[18], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);

                            break;
                        }
                    }

                    SetStep(enuStep.Normal);
                    break;
                case enuStep.Normal:
                    // Entering Normal cancels any fade-out and shows the layer at full alpha
                    // before lines are drawn.
                    m_widget.alpha = 1;
                    m_bFadeOut = false;

                    m_bPlayLine = true;
                    CheckPlayAniSlot();
                    break;
                case enuStep.ReSnake:
                    if (!_bBonus)
                    {
                        // Snake slots revert only at the end or when the next line's icon differs;
                        // otherwise ReSnake goes straight back to Snake.
                        if (m_bPlaying == false || m_iIconType != m_listLineData[m_iLineIndex].iconType)
                        {
                            if (m_listSnake.Count != 0)
                            {
                                m_bFadeOut = true;
                                m_iSlotPlayCount = 0;
                                for (int i = 0; i < m_listSnake.Count; ++i)
                                {
                                    m_listAniSlot[m_listSnake[i]].PlayReversion(0);
                                }
                                m_Main.PlaySound(14);
                                break;
                            }
                            else
                            {
                                if (m_bPlaying == false)
                                {
                                    m_bFadeOut = true;
                                    SetStep(enuStep.Idle);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In bonus mode the snakes stay through every line and only fade at the
                        // end.
                        if (!m_bPlaying)
                        {
                            m_bFadeOut = true;
                            if (m_listSnake.Count != 0)
                            {
                                for (int i = 0; i < m_listSnake.Count; ++i)
                                {
                                    m_listBonusSnake[m_listSnake[i]].FadeOut(4);
                                }
                                if (m_SoundWild != null)
                                {
                                    m_SoundWild.Stop();
                                    m_SoundWild = null;
                                }
                                m_Main.PlaySound(19);
                            }
                            else
                            {
                                SetStep(enuStep.Idle);
                            }
                            break;
                        }
                    }

                    SetStep(enuStep.Snake);
                    break;
            }
        }

        /// <summary>
        /// While line animations run, every slot end counts down that batch whatever the step; only
        /// otherwise do the step cases below handle it.
        /// </summary>
        private void onAniSlotEnd(int iSlotNO)
        {
            if(m_bPlayingAniSlot)
            {
                --m_iSlotPlayCount;
                if (m_iSlotPlayCount == 0)
                {
                    m_bPlayingAniSlot = false;
                    if (!m_bPlayLine)
                    {
                        CheckNextLine();
                    }
                }
                return;
            }

            switch (m_eStep)
            {
                case enuStep.Horse:
                    m_Main.m_BarMgr.SetSlotEnabled(iSlotNO, true);
                    --m_iSlotPlayCount;
                    if(m_iSlotPlayCount == 0)
                    {
                        SetStep(enuStep.Idle);
                    }
                    break;
                case enuStep.Snake:
                    ++m_iSlotPlayCount;
                    if (m_iSlotPlayCount == m_listSnake.Count)
                    {
                        // Once every snake slot has finished, each is set to the line's icon
                        // before Normal draws the line.
                        for (int i = 0; i < m_listSnake.Count; i++)
                        {
                            m_listAniSlot[m_listSnake[i]].SetIcon(m_iIconType);
                        }
                        SetStep(enuStep.Normal);
                    }
                    break;
                case enuStep.ReSnake:
                    ++m_iSlotPlayCount;
                    if (m_iSlotPlayCount == m_listSnake.Count)
                    {
                        if(m_bPlaying)
                        {
                            SetStep(enuStep.Snake);
                        }
                        else
                        {
                            SetStep(enuStep.Idle);
                        }
                    }
                    break;
            }
        }

        private void OnBonusSnakeEnd()
        {
            switch (m_eStep)
            {
                case enuStep.Snake:
                    ++m_iSlotPlayCount;
                    if (m_iSlotPlayCount == m_listSnake.Count)
                    {
                        SetStep(enuStep.Normal);
                    }
                    break;
                case enuStep.ReSnake:
                    ++m_iSlotPlayCount;
                    if (m_iSlotPlayCount == m_listSnake.Count)
                    {
                        SetStep(enuStep.Idle);
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps a slot index to its bonus snake group: 2–4 → 0, 5–8 → 1, 9–13 → 2, 14–19 → 3,
        /// anything else → -1; for example, slot 10 → 2.
        /// </summary>
        private int GetBonusSnakeIndex(int index)
        {
            if (index > 1 && index < 5)
            {
                return 0;
            }
            else if (index >= 5 && index < 9)
            {
                return 1;
            }
            else if (index >= 9 && index < 14)
            {
                return 2;
            }
            else if (index >= 14 && index < 20)
            {
                return 3;
            }
            return -1;
        }

        /// <summary>
        /// Runs only once per new icon type: starting at the current line, it animates the first
        /// iconCount slots of every following line of the same type, skips slots already playing,
        /// and counts them for onAniSlotEnd.
        /// </summary>
        private void CheckPlayAniSlot()
        {
            if(m_bPlayAniSlot)
            {
                m_bPlayAniSlot = false;
                m_iSlotPlayCount = 0;
                for (int i = m_iLineIndex; i < m_listLineData.Count; ++i)
                {
                    if (m_listLineData[i].iconType != m_iIconType)
                    {
                        break;
                    }
                    for (int j = 0; j < m_listLineData[i].iconCount; ++j)
                    {
                        if (m_listAniSlot[m_listLineData[i].listSlotLoc[j]].IsPlaying() == false)
                        {
                            PlayAniSlot(m_listLineData[i].listSlotLoc[j], m_iIconType);
                            ++m_iSlotPlayCount;
                        }
                    }
                }
                m_bPlayingAniSlot = true;
            }
        }

        private void UpdateFadeOut()
        {
            if(m_bFadeOut)
            {
                // Drops alpha by 0.05 per tick, so a full fade takes 20 ticks, and then clears
                // every node's lines.
                m_widget.alpha -= 0.05f;
                if(m_widget.alpha <= 0)
                {
                    ClearLine();
                    m_widget.alpha = 0;
                    m_bFadeOut = false;
                }
            }
        }

        #endregion//紅線玩法
    }
}

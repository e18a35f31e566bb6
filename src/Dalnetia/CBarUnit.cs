/*
 * Runs one reel column of a two-panel slot machine, building on the shared bar logic with its own
 * icon generation, multi-slot line images and wild animations. While the column spins, the base
 * loop calls changeIcon for each slot that needs a new icon. On right columns it forces runs of
 * equal icons, and icons 0 and 1 become line images of m_iUnitConut segments. After setStop it
 * counts m_iEndFlag filler steps down to zero, then writes m_aryiTarget from its last entry
 * backwards. setStop reads the target length, so targets must already be set through setRun or
 * setTarget, which both pass them through checkTarget. onFinish, tick and the CSlotEffect
 * callbacks then play the wild animations and report back to the owning CBarManager.
 */
using Public;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Dalnetia
{
    public class CBarUnit : Public.CBarUnit
    {
        /// <summary>
        /// true:RightBar false:LeftBar.
        /// </summary>
        public bool m_bRight;
        /// <summary>
        /// Sprite object handed to CWildFlash in init; it must carry a UISprite component.
        /// </summary>
        public GameObject m_goFlash;
        /// <summary>
        /// Set by initRightWild or setStrongStop, or on the left when every target is icon 2, and
        /// cleared by PlayWildEffect; onFinish checks it to decide whether stopping plays a wild
        /// animation.
        /// </summary>
        [HideInInspector]
        public bool m_bWildStop;

        //Wild跑马灯闪现1图片.
        private CWildFlash m_wildFlash;
        //Slot特效列表.
        private List<CSlotEffect> m_listSlotEffect = new List<CSlotEffect>();

        //产生随机数字的次数.
        private int m_iRandCount;
        //自动数字生成时,插入Line的位置.
        private int m_iLineIndex;
        //自动数字生成时,暂存产生的数字.
        private int m_iRandom;
        //无圣诞树时:true
        private bool m_bNoRing;
        /// <summary>
        /// 产生特殊数字的数量.
        /// </summary>
        private int m_iEndFlag;
        //Wild结束的Slot个数. 
        private int m_iWildEndCount;
        //Wild连续出现的延迟时间.
        private int WILD_DELAY_TICK = 3;

        /// <summary>
        /// 动画种类.
        /// </summary>
        private int m_iAnimateKind;
        //左侧用: Wild特效的1次.
        //连续出现2次.

        private int iTemp;

        public CBarUnit():base()
        {

        }

        /// <summary>
        /// Calls base.init first so that m_listSlotUnit, m_iHeight and m_iUnitConut are filled,
        /// then creates one CSlotEffect per visible position and the wild flash.
        /// </summary>
        public override void init(Public.CBarManager mother, UIAtlas atlas, string[] arySName)
        {
            base.init(mother, atlas, arySName);

            //初始化Slot滚动的图片.
            for (int i = 0; i < m_listSlotUnit.Count; ++i)
            {
                ((CSlotUnit)m_listSlotUnit[i]).initLine(((CBarManager)m_mother).m_arySLineName, m_iHeight);
            }

            //初始化特效.
            for (int i = 0; i < m_iUnitConut; ++i)
            {
                // Effect i is centred on its slot at y = -(i + 0.5) * m_iHeight, so a height of
                // 100 puts effect 2 at -250.
                CSlotEffect slot = NGUITools.AddChild(
                    gameObject, ((CBarManager)m_mother).m_prefabSlotEffect).GetComponent<CSlotEffect>();
                slot.transform.localPosition = new Vector3(0, m_iHeight * (-i - 0.5f), 0);

                if (m_bRight)
                {
                    slot.transform.localScale = Vector3.one * 1.2254902f / 2.5f;
                }
                else
                {
                    slot.transform.localScale = Vector3.one * 1.2254902f;
                }

                // Assigning transform.parent keeps the world position, so the effect stays over
                // its slot while rendering under the manager's effect panel.
                slot.transform.parent = ((CBarManager)m_mother).m_tmEffectPanel;
                m_listSlotEffect.Add(slot);
                // Each effect's wild-end callback feeds onWildEnd, which counts the callbacks to
                // decide when the whole bar has stopped.
                slot.m_funWildEnd += onWildEnd;
            }

            m_wildFlash = new CWildFlash(m_goFlash);
            m_wildFlash.init(transform.localPosition.x, m_mother.transform.localPosition.y, m_iWidth, m_bRight);

            // In test mode the column starts showing a random face from resetRandom.
            if (GameRoot.TestMode)
            {
                resetRandom();
            }
        }

        /// <summary>
        /// If some Bar unit havn't ChristmasTree. 
        /// </summary>
        public void setNoRing(bool b)
        {
            m_bNoRing = b;
        }

        /// <summary>
        /// Auto stop 在计算自动值领奖后设定的自动Stop.
        /// </summary>
        public override void setRun(int[] aryITarget)
        {
            // checkTarget may lengthen the array that is then passed to base.setRun; with no
            // targets the auto-stop tick becomes -1.
            if (aryITarget != null)
            {
                checkTarget(ref aryITarget);
            }
            else
            {
                m_iAutoStopTick = -1;
            }

            // Right columns carry a run of equal icons over into the new spin. m_iRandCount
            // becomes the number of top slots (at most 3) that match slot 0, or 0 when slot 0
            // shows a line segment (100 and up), the bonus icon or the free icon. For example, top
            // icons 5,5,7 give 2, so getRandomPic copies the neighbour at least once more before
            // the run can end.
            if (m_bRight)
            {
                m_iRandCount = 0;

                for (int i = 0; i < 3; ++i)
                {
                    if (m_listSlotUnit[getIndex(0)].getIconIndex() >= 100
                            || m_listSlotUnit[getIndex(0)].getIconIndex() == GameRoot.BonusIconIndex
                        || m_listSlotUnit[getIndex(0)].getIconIndex() == GameRoot.FreeIconIndex)
                    {
                        break;
                    }

                    if (m_iRandCount > 0)
                    {
                        if (m_listSlotUnit[getIndex(i)].getIconIndex() != m_listSlotUnit[getIndex(i - 1)].getIconIndex())
                        {
                            break;
                        }
                    }

                    ++m_iRandCount;
                }
            }

            // Puts every effect back to Idle, bound to the current slot units, before the base
            // spin starts.
            resetAllSlotUnit();
            base.setRun(aryITarget);
        }

        public override void setStop()
        {
            // Number of filler steps before targets are written. For a target of length L after
            // checkTarget it is 2*U - (L - U), so filler plus target steps always total 3*U. With
            // U = 4, an unextended 4-entry target gives 8 filler steps, and one extended to 6
            // entries gives 6.
            m_iEndFlag = m_iUnitConut * 2 - (m_aryiTarget.Length - m_iUnitConut);

            base.setStop();
        }

        /// <summary>
        /// 强制停止.
        /// </summary>
        public override void setStrongStop()
        {
            // Clears the generation state so the stop writes targets with no filler (an m_iEndFlag
            // of 0 selects the target branch of changeIcon), and marks the column for the wild
            // path in onFinish.
            m_iEndFlag = 0;
            m_iRandCount = 0;
            m_iLineIndex = 0;
            m_iWildEndCount = 0;
            m_bWildStop = true;

            base.setStrongStop();
        }

        public void setTarget(int[] aryITarget)
        {
            // Lengthens the targets the same way setRun does, but only stores them; the spin state
            // is left as it is.
            checkTarget(ref aryITarget);
            m_aryiTarget = aryITarget;
        }

        public void setRightWildEffect()
        {
            if (!m_bRight)
            {
                return;
            }

            // A turbo column that is already idle plays the wild at once. Otherwise the column is
            // force-stopped, and onFinish plays the wild once the stop completes, unless turbo is
            // on.
            if (((CBarManager)m_mother).m_bTurbo && m_eStep == enuStep.Idle)
            {
                //如果快速连续转动,Wild特效会发生混乱.
                PlayWildEffect();
            }
            else
            {
                setStrongStop();
            }
        }

        private IEnumerator setDelayWildEffect()
        {
            yield return new WaitForSeconds(0.1f);
            setStrongStop();
        }

        public void setSlotUnitWild(int index)
        {
            // Like every effect change in this class, this rebinds p_slotUnit to the unit at
            // getIndex(index) before switching the state.
            m_listSlotEffect[index].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(index)];
            m_listSlotEffect[index].setEffect(CSlotEffect.enuState.Wild);
        }

        public void setFreeGameIcon()
        {
            // Marks every target position that holds the free icon; index i serves as both the
            // target position and the effect position.
            for (int i = 0; i < m_aryiTarget.Length; ++i)
            {
                if (m_aryiTarget[i] == GameRoot.FreeIconIndex)
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.FreeGame);
                }
            }
        }

        public void setBonusGameIcon()
        {
            for (int i = 0; i < m_aryiTarget.Length; ++i)
            {
                if (m_aryiTarget[i] == GameRoot.BonusIconIndex)
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.BonusGame);
                }
            }
        }

        public void resetAllSlotUnit()
        {
            for (int i = 0; i < m_listSlotEffect.Count; ++i)
            {
                m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                m_listSlotEffect[i].setEffect(CSlotEffect.enuState.Idle);
            }
        }

        public void resetWildOver()
        {
            // Restarts the end count. Positions showing a wild whose effect is not idle switch to
            // WildOver, and every other position counts toward onWildEnd at once.
            m_iWildEndCount = 0;

            for (int i = 0; i < m_listSlotUnit.Count-1; ++i)
            {
                if (((CSlotUnit)m_listSlotUnit[getIndex(i)]).getIconIndex() == GameRoot.WildIconIndex
                    && !m_listSlotEffect[i].isIdle())
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.WildOver);
                }
                else
                {
                    onWildEnd();
                }
            }
        }

        /// <summary>
        /// 左侧列是制作Wild动作用.
        /// </summary>
        public void setAutoStopTick(int iTick)
        {
            // A left column stops on a wild only when every target entry is icon 2. In that case
            // the manager is told the column's name before the stop tick is stored.
            if (!m_bRight)
            {
                m_bWildStop = true;

                for (int i = 0; i < m_aryiTarget.Length; ++i)
                {
                    if (m_aryiTarget[i] != 2)
                    {
                        m_bWildStop = false;
                        break;
                    }
                }

                if (m_bWildStop)
                {
                    ((CBarManager)m_mother).onLeftWildStart(name);
                }

                m_iAutoStopTick = iTick;
            }
            else
            {
                // A right column marked by initRightWild gets -1 instead of iTick, the same value
                // setRun stores when it has no targets.
                if (m_bWildStop)
                {
                    m_iAutoStopTick = -1;
                }
                else
                {
                    m_iAutoStopTick = iTick;
                }
            }
        }

        /// <summary>
        /// Random.Range with ints excludes its upper bound. Free mode and right columns stopping on
        /// a wild pick from every name except the last two, and columns set by setNoRing pick from
        /// every name except the last one. All other columns use the base rule. Draws of 0 or 1
        /// start line images in changeIcon.
        /// </summary>
        protected override int getRandomPic()
        {
            if (((CBarManager)m_mother).isFreeMode()
            || (m_bRight && m_bWildStop))
            {
                return Random.Range(0, m_mother.m_arySName.Length - 2);
            }

            if (m_bNoRing)
            {
                return Random.Range(0, m_mother.m_arySName.Length - 1);
            }

            return base.getRandomPic();
        }

        /// <summary>
        /// Starts at 2, so it never returns the two icons that changeIcon turns into line images;
        /// it drops the last one or two names the same way getRandomPic does.
        /// </summary>
        private int getRandomPicNoPeople()
        {
            if (((CBarManager)m_mother).isFreeMode())
            {
                return Random.Range(2, m_mother.m_arySName.Length - 2);
            }
            else
            {
                if (m_bNoRing)
                {
                    return Random.Range(2, m_mother.m_arySName.Length - 1);
                }

                return Random.Range(2, m_mother.m_arySName.Length);
            }
        }

        /// <summary>
        /// On right columns this keeps runs of equal icons. With m_iRandCount at 0 it picks freely,
        /// at 1 or 2 it copies the neighbour at iUnitIndex + 1, and above 2 it has a 50% chance to
        /// draw a new icon. That draw ends the run only if it differs from the neighbour.
        /// </summary>
        private int getRandomPic(int iUnitIndex)
        {
            if (m_bRight)
            {
                if (m_iRandCount == 0)
                {
                    return getRandomPic();
                }

                if (m_iRandCount > 2)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        m_iRandom = getRandomPic();
                        if (m_iRandom != m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex())
                        {
                            m_iRandCount = 0;
                            return m_iRandom;
                        }
                    }
                }

                return m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex();
            }
            else
            {
                return getRandomPic();
            }
        }

        /// <summary>
        /// The neighbour at iUnitIndex + 1 is already set, so line images grow one segment per
        /// call. Line icons are 100 + k or 200 + k, with segment k running from 0 to m_iUnitConut -
        /// 1. m_iLineIndex holds the next k and returns to 0 when a line is complete.
        /// </summary>
        protected override void changeIcon(int iUnitIndex, bool bEnd)
        {
            if (!bEnd)
            {
                //如果Slot滚动中,就生成随机数字.
                if (m_iLineIndex == 0)
                {
                    //m_iLineIndex为第1次时,生成数字.
                    m_iRandom = getRandomPic(iUnitIndex);

                    // Icons 2 and up are plain icons; on the right, draws that are neither bonus
                    // nor free lengthen the run counter.
                    if (m_iRandom >= 2)
                    {
                        if (m_bRight && m_iRandom != GameRoot.BonusIconIndex
                            && m_iRandom != GameRoot.FreeIconIndex)
                        {
                            ++m_iRandCount;
                        }

                        m_listSlotUnit[getIndex(iUnitIndex)].setIcon(m_iRandom);
                    }
                    else
                    {
                        // A draw of 0 or 1 becomes segment 0 of a line image, and a non-zero
                        // m_iLineIndex makes the next m_iUnitConut - 1 calls continue it.
                        if (m_iRandom == 0)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(
                                100);
                        }
                        else if (m_iRandom == 1)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(
                                200);
                        }

                        ++m_iLineIndex;
                    }
                }
                else
                {
                    //m_iLineIndex为第2次以后,继续Line图片.
                    int iIconIndex = m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex() + 1;
                    // Continues from the neighbour's segment: with U = 4, a neighbour of 101 gives
                    // 102. A neighbour that is not a line icon, or whose segment is past U - 1,
                    // restarts the line at 100 + m_iLineIndex.
                    if (iIconIndex < 100
                        || (iIconIndex % 100) >= m_iUnitConut)
                    {
                        iIconIndex = 100 + m_iLineIndex;
                    }

                    m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(iIconIndex);
                    ++m_iLineIndex;

                    if (m_iLineIndex == m_iUnitConut)
                    {
                        m_iLineIndex = 0;
                    }
                }
            }
            else
            {
                //如果Slot停止,就修改Slot的图片为指定的数字.

                if (m_iEndFlag != 0)
                {
                    //Slot减速的过程.
                    if (m_iLineIndex != 0)
                    {
                        //Line的生成,到m_iLineIndex为0为止.                       
                        changeIcon(0, false);
                    }
                    else
                    {
                        // On right columns an open run keeps copying the neighbour; once
                        // m_iEndFlag is 2 or less the run is no longer reset at 3, so it continues
                        // until the filler ends. With no open run, free draws, which may start a
                        // line image, are used only when m_iEndFlag >= U + 3 or exactly U. Other
                        // steps use getRandomPicNoPeople and open a new run.
                        if (m_bRight)
                        {
                            if (m_iRandCount != 0)
                            {
                                m_listSlotUnit[getIndex(iUnitIndex)].setIcon(
                                    m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex());

                                ++m_iRandCount;

                                if (m_iRandCount > 2
                                    && m_iEndFlag > 2)
                                {
                                    m_iRandCount = 0;
                                }
                            }
                            else if (m_iEndFlag >= m_iUnitConut + 3 || m_iEndFlag == m_iUnitConut)
                            {
                                //产生的数字到Line之前(Wild,Scatter除外)
                                //生成随机的数字.这里m_aryITarget是空的.
                                changeIcon(0, false);
                            }
                            else
                            {
                                m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPicNoPeople());
                                ++m_iRandCount;
                            }
                        }
                        else
                        {
                            // A line image started while m_iEndFlag >= U places all U segments
                            // before the flag reaches 0; starting at flag U puts the last segment
                            // at flag 1. Below U only plain filler from getRandomPicNoPeople is
                            // used.
                            if (m_iEndFlag >= m_iUnitConut)
                            {
                                changeIcon(0, false);
                            }
                            else
                            {
                                m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPicNoPeople());
                            }
                        }
                    }

                    // Each call uses up one filler step; once the count reaches 0, the next call
                    // starts writing targets.
                    --m_iEndFlag;
                }
                else
                {
                    //Slot停止减速时.
                    int iIconIndex = m_aryiTarget[m_aryiTarget.Length - m_iEndCount - 1];

                    // Targets are read from the end, so an m_iEndCount of 0 reads the last entry.
                    // A 0 or 1 opens a line image at segment 0, and for the next U - 1 calls the
                    // target values are passed over while segments continue from the neighbour.
                    if (m_iLineIndex == 0)
                    {
                        if (iIconIndex == 0)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(100);
                            ++m_iLineIndex;
                        }
                        else if (iIconIndex == 1)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(200);
                            ++m_iLineIndex;
                        }
                        else
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setIcon(iIconIndex);
                        }
                    }
                    else
                    {
                        m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(
                            m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex() + 1);

                        ++m_iLineIndex;

                        if (m_iLineIndex == m_iUnitConut)
                        {
                            m_iLineIndex = 0;
                        }
                    }

                    // m_iEndCount also counts line segments, so every call moves one target entry
                    // further forward.
                    ++m_iEndCount;
                }
            }
        }

        /// <summary>
        /// Testing. Update slot Icon random.
        /// </summary>
        public void resetRandom()
        {
            // Fills the column at rest: the last position (m_iUnitConut - 1) is drawn first, then
            // changeIcon(i, false) fills positions U - 2 down to 0, each from its neighbour.
            if (m_listSlotUnit.Count == 0)
            {
                return;
            }

            m_iRandCount = 0;
            m_iLineIndex = 0;

            m_iRandom = getRandomPic();

            // A line image starts at a random segment. For example, with U = 4 and segment 2, the
            // last slot gets 102, the next gets 103, and the one after that gets a fresh draw once
            // m_iLineIndex wraps to 0.
            if (m_iRandom < 2)
            {
                m_iLineIndex = Random.Range(0, m_iUnitConut);

                if (m_iRandom == 0)
                {
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(
                                100 + m_iLineIndex);
                }

                if (m_iRandom == 1)
                {
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(
                                200 + m_iLineIndex);
                }

                ++m_iLineIndex;

                if (m_iLineIndex == m_iUnitConut)
                {
                    m_iLineIndex = 0;
                }
            }
            else
            {
                if (m_bRight && m_iRandom != GameRoot.BonusIconIndex
                   && m_iRandom != GameRoot.FreeIconIndex)
                {
                    // A random starting run length of 0 to 2 varies how many copies follow.
                    m_iRandCount = Random.Range(0, 3);
                }

                m_listSlotUnit[getIndex(m_iUnitConut - 1)].setIcon(m_iRandom);
            }

            for (int i = m_iUnitConut - 2; i >= 0; --i)
            {
                changeIcon(i, false);
            }

            // Cleared so that the next setRun recomputes the run from the visible icons.
            m_iRandCount = 0;
        }

        /// <summary>
        /// Testing. Update slot Icon .
        /// </summary>
        /// <param name="aryITarget">Ary I target.</param>
        public void resetAssign(int[] aryITarget)
        {
            // Writes targets straight into the slots through the target branch of changeIcon,
            // which is reached only while m_iEndFlag is 0.
            m_aryiTarget = aryITarget;

            m_iLineIndex = 0;
            m_iEndCount = 0;

            // When the last entry is 0 or 1, the starting segment is U - 1 minus the number of
            // equal entries before it, so the topmost equal entry gets segment U - 1. With U = 4
            // and targets 5,0,0,0, the last slot gets 101, the next ones get 102 and 103, and the
            // first gets icon 5.
            if (m_aryiTarget[m_aryiTarget.Length - 1] < 2)
            {
                m_iLineIndex = m_iUnitConut - 1;
                for (int i = m_aryiTarget.Length - 2; i >= 0; --i)
                {
                    if (m_aryiTarget[i] > 1)
                    {
                        break;
                    }

                    if (m_aryiTarget[i] != m_aryiTarget[i + 1])
                    {
                        break;
                    }

                    --m_iLineIndex;
                }

                if (m_aryiTarget[m_aryiTarget.Length - 1] == 0)
                {
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(
                                100 + m_iLineIndex);
                }

                if (m_aryiTarget[m_aryiTarget.Length - 1] == 1)
                {
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(
                                200 + m_iLineIndex);
                }

                ++m_iLineIndex;

                if (m_iLineIndex == m_iUnitConut)
                {
                    m_iLineIndex = 0;
                }
            }
            else
            {
                m_listSlotUnit[getIndex(m_iUnitConut - 1)].setIcon(
                    m_aryiTarget[m_aryiTarget.Length - 1]);
            }

            ++m_iEndCount;

            for (int i = m_iUnitConut - 2; i >= 0; --i)
            {
                changeIcon(i, true);
            }
        }

        /// <summary>
        /// Check the target will stop or no(Wild/Scatter is the last).
        /// </summary>
        /// <param name="aryITarget">Ary I target.</param>
        private void checkTarget(ref int[] aryITarget)
        {
            // Counts the trailing run of equal 0 or 1 entries. If that run is shorter than the
            // array, the array grows by U minus the run length, and each new entry copies entry U
            // - 1, so a line image at the end gets room for all U segments. For example, with U =
            // 4, 5,7,0,0 becomes 5,7,0,0,0,0. An array made of one single run, or ending in an
            // icon above 1, is left unchanged; the ref parameter hands the new array back to the
            // caller.
            int iTemp = 0;

            for (int i = aryITarget.Length - 1; i >= 0; --i)
            {
                if (aryITarget[i] > 1)
                {
                    break;
                }

                if (iTemp > 0)
                {
                    if (aryITarget[i] != aryITarget[i + 1])
                    {
                        break;
                    }
                }

                ++iTemp;
            }

            if (iTemp >= aryITarget.Length)
            {
                //No WildScatter.
                iTemp = 0;
            }

            if (iTemp != 0)
            {
                System.Array.Resize(ref aryITarget, aryITarget.Length + m_iUnitConut - iTemp);
                for (int i = m_iUnitConut; i < aryITarget.Length; ++i)
                {
                    aryITarget[i] = aryITarget[m_iUnitConut - 1];
                }
            }
        }

        public override void tick()
        {
            switch (m_iAnimateKind)
            {
                // Left wild cascade: every WILD_DELAY_TICK ticks, the next slot, starting from the
                // last position, gets the Wild effect. With U = 4, slots 3, 2, 1 and 0 fire at
                // ticks 0, 3, 6 and 9, and after tick 9 the manager receives onLeftWildEnd.
                case 1:
                    //面板左侧滚动停止时,Wild出现动画.
                    if (((m_iTickTime % WILD_DELAY_TICK) == 0))
                    {
                        iTemp = m_iUnitConut - 1 - m_iTickTime / WILD_DELAY_TICK;
                        m_listSlotEffect[iTemp].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(iTemp)];
                        m_listSlotEffect[iTemp].setEffect(CSlotEffect.enuState.Wild);
                    }

                    ++m_iTickTime;

                    if (m_iTickTime > WILD_DELAY_TICK * (m_iUnitConut - 1))
                    {
                        m_iAnimateKind = 0;
                        m_iTickTime = 0;
                        ((CBarManager)m_mother).onLeftWildEnd(name);
                    }
                    break;

                // Integer division makes the step 1 (3 / 2), so on each tick one slot, going from
                // position 0 onward, is set to icon 2 with the Wild effect; with U = 4 that covers
                // ticks 0 to 3.
                case 2:
                    //Wild连续出现2次动画.
                    iTemp = WILD_DELAY_TICK / 2;
                    if ((m_iTickTime % iTemp) == 0)
                    {
                        //连续出现2次之前,把当前的Slot变成Wild.
                        ((CSlotUnit)m_listSlotUnit[getIndex(m_iTickTime / iTemp)]).setIcon(2);

                        m_listSlotEffect[m_iTickTime / iTemp].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(m_iTickTime / iTemp)];
                        m_listSlotEffect[m_iTickTime / iTemp].setEffect(CSlotEffect.enuState.Wild);
                    }

                    ++m_iTickTime;

                    if (m_iTickTime > iTemp * (m_iUnitConut - 1))
                    {
                        m_iAnimateKind = 0;
                        m_iTickTime = 0;
                    }
                    break;

                default:
                    break;
            }

            // The flash advances every tick, after the animation step and before the base spin
            // logic.
            m_wildFlash.tick();

            //父类tick().
            base.tick();
        }

        /// <summary>
        /// A right column stopping on a wild goes Idle without calling base.onFinish. Outside turbo
        /// it plays the wild at once; in turbo, setRightWildEffect plays it when called on the idle
        /// column. A left column stopping on a wild starts the cascade in tick and then finishes
        /// the normal way.
        /// </summary>
        protected override void onFinish()
        {
            if (m_bRight)
            {
                if (m_bWildStop)
                {
                    //再次出现WILD图片.
                    setStep(enuStep.Idle);

                    if (((CBarManager)m_mother).m_bTurbo)
                    {
                        return;
                    }

                    PlayWildEffect();
                }
                else
                {
                    base.onFinish();
                }
            }
            else
            {
                if (m_bWildStop)
                {
                    m_iAnimateKind = 1;
                    m_iTickTime = 0;
                    m_wildFlash.play();
                    CSoundPlayer._instance.PlayOnce(5);
                }

                base.onFinish();
            }
        }

        private void onWildEnd()
        {
            // Each effect end counts once; when the count reaches m_iUnitConut, the bar reports to
            // its manager that it has stopped and the count restarts.
            ++m_iWildEndCount;

            if (m_iWildEndCount >= m_iUnitConut)
            {
                m_iWildEndCount = 0;
                m_mother.onBarStop();
            }
        }

        /// <summary>
        /// Right columns play no stop sound in turbo; in turbo, a left column stopping on a wild
        /// reports onLeftWildEnd here, at stop-sound time.
        /// </summary>
        protected override void playStopSound()
        {
            if (m_bRight)
            {
                if (!((CBarManager)m_mother).m_bTurbo)
                {
                    CSoundPlayer._instance.PlayOnce(4);
                }
            }
            else
            {
                CSoundPlayer._instance.PlayOnce(2);
                
                if (((CBarManager)m_mother).m_bTurbo && m_bWildStop)
                {
                    ((CBarManager)m_mother).onLeftWildEnd(name);
                }
            }
        }

        private void PlayWildEffect()
        {
            // Starts case 2 of tick from tick 0 and clears m_bWildStop, so the next onFinish takes
            // the normal path.
            m_iAnimateKind = 2;
            m_iTickTime = 0;
            m_bWildStop = false;
            m_wildFlash.play();
            CSoundPlayer._instance.PlayOnce(6);
        }
    }
}

/*
 * Extends the shared bar unit with a bar index, lock and special-icon flags, and target handling
 * for normal and bonus layouts. The manager numbers the bars and passes flat targets in. SetTarget
 * only stores them for the stop, while AssignTarget and AssignBonusTarget also paint the slots at
 * once. During a spin, getRandomPic may substitute icons in special mode. playStopSound chooses
 * sounds from the owning machine's turbo flag, the bar index, and whether the target holds a bonus
 * icon.
 */
using NorleZo;
using UnityEngine;

namespace Selmenex
{
    public class CBarUnit : NorleZo.CBarUnit
    {
        /// <summary>
        /// Set for all bars together through CBarManager.setSpecialIcon and read by getRandomPic.
        /// </summary>
        private bool m_bSpecialIcon; // 출력변경기능

        /// <summary>
        /// Position in the manager's bar list, set by CBarManager.Init and used by playStopSound.
        /// </summary>
        private int m_iBarIndex;
        /// <summary>
        /// While set, setRun does not start this bar.
        /// </summary>
        private bool m_bLockBar;

        public int _iBarIndex
        {
            get
            {
                return m_iBarIndex;
            }

            set
            {
                m_iBarIndex = value;
            }
        }

        public bool _bLockBar
        {
            get
            {
                return m_bLockBar;
            }

            set
            {
                m_bLockBar = value;
            }
        }

        public bool _bSpecialIcon
        {
            get
            {
                return m_bSpecialIcon;
            }

            set
            {
                m_bSpecialIcon = value;
            }
        }

        public override void init(NorleZo.CBarManager mother, UIAtlas atlas, string[] arySName)
        {
            base.init(mother, atlas, arySName);

            // Each slot gets the mother cast to this game's CBarManager, so mother must be that
            // type or the cast throws.
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).SetMother((CBarManager)m_mother);
            }
        }

        public void SetTarget(int[] aryITarget)
        {
            // Keeps the array reference itself. That array is the manager's line array, which is
            // rewritten in place on the next fill.
            m_aryiTarget = aryITarget;
        }

        public void AssignTarget(int[] aryITarget) //일반.,,
        {
            m_aryiTarget = aryITarget;
            // The loop stops one short, so the last slot unit keeps the icon it already had.
            for (int i = 0; i < m_listSlotUnit.Count - 1; i++)
            {
                m_listSlotUnit[i].setIcon(m_aryiTarget[i]);
            }
        }

        public void AssignBonusTarget(int[] aryITarget)  // 보너스 기능 실행시,, 출력될 이미지를 무조건적으로 넣음. 일반 이미지들을 넣지 않게 하기 위해 필요함 160129
        {
            m_aryiTarget = aryITarget;
            for (int i = 0; i < m_listSlotUnit.Count ; i++)
            {
                // Every slot shows the line's first value.
                m_listSlotUnit[i].setIcon(m_aryiTarget[0]);
            }
        }

        public void SetAutoStopTick(int iTick)
        {
            m_iAutoStopTick = iTick;
        }

        /// <summary>
        /// A null target marks the bar with auto stop tick -1, which CBarManager.CheckTurboStop
        /// later force-stops; a given target replaces the stored one. Either way, a locked bar
        /// stays still.
        /// </summary>
        public override void setRun(int[] aryITarget)
        {
            if (aryITarget != null)
                SetTarget(aryITarget);
            else
                m_iAutoStopTick = -1;
            if(m_bLockBar == false)
                base.setRun(null);
        }

        public override void setStop()
        {
            base.setStop();
        }

        public CSlotUnit GetSlotUnit(int index)
        {
            // Slots are returned in list order, with no reversal.
            return (CSlotUnit)m_listSlotUnit[index];
        }

        public UISprite getSlotSprite(int index)
        {
            return ((CSlotUnit)m_listSlotUnit[index]).getSprite();
        }

        public void setSpriteAlpha(float a)
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteAlpha(a);
            }
        }

        public void setSpriteAlpha(float a, int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setSpriteAlpha(a);
        }

        /// <summary>
        /// index is not used; every slot on the bar gets the alpha.
        /// </summary>
        public void setSprite16Alpha(float a, int index)
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteAlpha(a);
            }
        }

        public void PlayAlpha0(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayAlpha0();
        }

        public void PlayAlpha1(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayAlpha1();
        }

        public void PlayScale0(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayScale0();
        }

        public void setScale0(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).Scale0();
        }

        /// <summary>
        /// The bonus variants animate all slots on the bar together.
        /// </summary>
        public void PlayBonusAlpha0()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).PlayAlpha0();
            }
        }

        public void PlayBonusAlpha1()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).PlayAlpha1();
            }
        }

        public void PlayScale1(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).PlayScale1();
        }

        public void setSpriteBonus(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setBonus();
        }

        public void setSpriteWild(int index)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setWild();
        }

        public void setSpriteBoom(int index, int iconIndex)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setBoomIcon(iconIndex);
        }

        public void setSpriteDead()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setDead();
            }
        }

        public void setSpritePic(int index, int iName)
        {
            ((CSlotUnit)m_listSlotUnit[index]).setSpritePic(iName);
        }

        /// <summary>
        /// Shows the bonus icon in every slot.
        /// </summary>
        public void setFreeIcon()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setBonus();
            }
        }

        public void setSpriteGray()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteGray();
            }
        }

        public void setSpriteColor()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).setSpriteColor();
            }
        }

        public void setLock(int index, bool b)
        {
            // index is not used; the whole bar is locked or unlocked.
            _bLockBar = b;
        }

        public void setSpecialIcon(bool b)
        {
            m_bSpecialIcon = b;
        }

        protected override void onFinish() // 일반 슬롯 
        {
            base.onFinish();
        }

        /// <summary>
        /// In special mode icons are drawn uniformly from the mother's name list, and Random.Range
        /// with int arguments excludes the upper bound. The two wild variants are replaced by the
        /// lucky wheel, so neither wild is returned. Outside special mode the base picker is used.
        /// </summary>
        protected override int getRandomPic() // 출력변경기능
        {
            if (m_bSpecialIcon)
            {
                int random = Random.Range(0, m_mother.m_arySName.Length);
                if (random == (int)SLOT_ICON.WD2 || random == (int)SLOT_ICON.WD3) // 와일드 나올시 고정..
                    random = (int)SLOT_ICON.LUCKY_WHEEL;

                return random;
            }
            else
                return base.getRandomPic();
        }

        protected override void playStopSound()
        {
          
            // Normal machine: in turbo only bars whose index is a multiple of 3 (0, 3, ...) play
            // the stop sound. Otherwise every bar plays it, and bar 3 also stops the slot-stop
            // music. Either way, a TREAT icon anywhere in the bar's target adds the bonus sound
            // once, because the loop breaks on the first match.
            if (((CBarManager)m_mother).m_BarMachine != null)
            {
                if (((CBarManager)m_mother).m_BarMachine.m_bTurboMode)
                {
                    if ((m_iBarIndex % 3) == 0)
                    {
                        CSoundManager.GetInstance.PlayFxSound((int)FX_SND.JACKPOT_SLOT);

                        for (int k = 0; k < m_aryiTarget.Length; k++)
                        {

                            if (m_aryiTarget[k] == (int)SLOT_ICON.TREAT)
                            {
                                CSoundManager.GetInstance.PlayFxSound((int)FX_SND.BONUS_SLOT);
                                break;
                            }
                           
                        }
                    }
                }
                else
                {
                    CSoundManager.GetInstance.PlayFxSound((int)FX_SND.JACKPOT_SLOT);

                    if (m_iBarIndex == 3)
                    {
                        CSoundManager.GetInstance.StopMusic((int)MUSIC_SND.SLOT_STOP);
                    }
                    for (int k = 0; k < m_aryiTarget.Length; k++)
                    {
                        if (m_aryiTarget[k] == (int)SLOT_ICON.TREAT)
                        {
                            CSoundManager.GetInstance.PlayFxSound((int)FX_SND.BONUS_SLOT);
                            break;
                        }
                       
                    }
                }
            }

            // Free game: checked separately from the normal machine, using the same turbo rule
            // with INDO as the bonus icon. Outside turbo no stop sound plays, only the bonus
            // sound.
            if (((CBarManager)m_mother).m_BarFreeMachine != null) //프리게임 멈추는 소리..
            {
               
                if (((CBarManager)m_mother).m_BarFreeMachine.m_bTurboMode)
                {
                    if ((m_iBarIndex % 3) == 0)
                    {
                        CSoundManager.GetInstance.PlayFxSound((int)FX_SND.JACKPOT_SLOT);

                        for (int k = 0; k < m_aryiTarget.Length; k++)
                        {
                            if (m_aryiTarget[k] == (int)SLOT_ICON.INDO)
                            {
                                CSoundManager.GetInstance.PlayFxSound((int)FX_SND.BONUS_SLOT);
                                break;
                            }
                        }
                    }
                }
                else 
                {
                    for (int k = 0; k < m_aryiTarget.Length; k++)
                    {
                        if (m_aryiTarget[k] == (int)SLOT_ICON.INDO)
                        {
                            CSoundManager.GetInstance.PlayFxSound((int)FX_SND.BONUS_SLOT);
                            break;
                        }
                    }
                }
            }
        }
    }
}

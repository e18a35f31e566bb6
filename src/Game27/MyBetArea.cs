/*
 * Runs the player's own betting panel, which splits 50 bet spots into four sections that open one
 * at a time. Stakes are staged in m_nTempSelfBets: opening a section copies the parent's
 * m_nSelfBets into it, clickBet adds chips there, and onClickOk copies it back and asks the parent
 * to refresh. m_nState holds the open section (1 to 4), or 0 when the panel is closed.
 * m_nAreaTotalBet keeps each section's staged sum so the OK and reset buttons can follow it. Chip
 * buttons pick a value from the chip table two parent levels up.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetArea : MonoBehaviour
    {
        public BetArea m_Mother;
        public MyBetAreaUnit[] m_MyBetAreaUnits = new MyBetAreaUnit[4];
        public ChipBetAniMag[] m_chipBetAniMags = new ChipBetAniMag[4];
        public LightAndShadeAni m_aniBtnOK;
        public ChipButtonAni[] m_aniBtnChips = new ChipButtonAni[6];
        public UIButton m_btnOK;
        public UIButton m_btnReset;
        /// <summary>
        /// Spots 0 to 12 and 48 to 49 make section 1, 13 to 26 make section 2, 27 to 41 make
        /// section 3 and 42 to 47 make section 4. getSpotArea, onClickReset and refreshAreaBet all
        /// use this split.
        /// </summary>
        public MyBetUnit[] m_MyBetUnits = new MyBetUnit[50];
        public UILabel[] m_txtOtherMoney = new UILabel[50];

        private int m_nState = 0;
        private int m_nSelectChipValue = 0;
        /// <summary>
        /// This is the shared loop counter for every method here, so no method may call another
        /// method of this class from inside a loop over it.
        /// </summary>
        private int i;

        private int m_nSelectChip = 0;
        private bool m_bSelectChip = false;
        private bool m_bPlayChipSound = false;
        private int[] m_nTempSelfBets = new int[50];
        /// <summary>
        /// Indexed by section minus one, matching m_nState - 1.
        /// </summary>
        private int[] m_nAreaTotalBet = new int[4];
        /// <summary>
        /// A snapshot of m_nAreaTotalBet, taken by setAreaRecordBet and restored by
        /// onContinueClick.
        /// </summary>
        private int[] m_nAreaRecordTotalBet = new int[4];

        public void init(BetArea mother)
        {
            m_Mother = mother;

            for (i = 0; i < m_MyBetUnits.Length; i++) m_MyBetUnits[i].init(this, i);

            for (i = 0; i < m_aniBtnChips.Length; ++i)
            {
                UIEventListener listener = UIEventListener.Get(m_aniBtnChips[i].gameObject);
                listener.onClick = onButtonClick;
                m_aniBtnChips[i].directReset();
            }

            for (i = 0; i < m_chipBetAniMags.Length; i++) m_chipBetAniMags[i].init(this);

            // selectChip returns early while selection is disabled, so this only picks a chip
            // value if setCanSelectChip(true) ran earlier. openBetArea(0) then starts the panel
            // closed.
            selectChip(m_nSelectChip);
            openBetArea(0);
        }

        public void onButtonClick(GameObject go)
        {
            switch (go.name)
            {
                case "btnChip1": selectChip(0); break;
                case "btnChip2": selectChip(1); break;
                case "btnChip3": selectChip(2); break;
                case "btnChip4": selectChip(3); break;
                case "btnChip5": selectChip(4); break;
                case "btnChip6": selectChip(5); break;
            }
        }

        public int getSelectChip()
        {
            return m_nSelectChip;
        }

        public void setCanSelectChip(bool canSelect)
        {
            m_bSelectChip = canSelect;
            if (m_bSelectChip == false) return;

            // Re-selecting the current chip updates its value and animation. Sound is off during
            // that call so enabling selection is silent, and it is left on afterwards for player
            // clicks.
            setPlayChipSound(false);
            selectChip(m_nSelectChip);
            setPlayChipSound(true);
        }

        public void setPlayChipSound(bool canPlay)
        {
            m_bPlayChipSound = canPlay;
        }

        public void clickBet(int index)
        {
            // Bets are only taken while the parent's parent is in state 0, nothing is confirmed
            // yet, and a section is open.
            if (m_Mother.m_Mother.m_nState != 0 ||
                m_Mother.isConfirmBet() == true) return;
            if (m_nState <= 0) return; // 該區域未打開

            int areaMaxBet = 0;
            int level = 0;
            long money = 0;

			// Offline mode uses a fixed level and balance in place of the lobby's values.
			if( m_Mother.m_Mother.m_Root.m_bOfflineMode == true )
			{
                level = 90;
                money = 666660;
			}
			else
			{
                level = Lobby.BasicInfo.Level;
                money = Lobby.BasicInfo.Money;
			}

            // The per-spot cap is 200, or 1000 for spots 42 and above, times the level clamped to
            // 1..50. For example, level 30 gives 6000 on spot 5 and 30000 on spot 44, while level
            // 80 is cut to 50.
            if (index >= 42) areaMaxBet = 1000;
            else areaMaxBet = 200;

            if (level == 0) level = 1;
            if (level > 50) level = 50;

            areaMaxBet = areaMaxBet * level;

			// The balance check covers the parent's whole own total plus this chip, across all
			// sections, not only this spot.
			if (money - (m_Mother.getSelfTotalBet() + m_nSelectChipValue) < 0)
			{
                if (m_Mother.m_Mother.m_Root.m_bOfflineMode == true)
                {
                    Debug.Log("星幣不足");
                }
				else
				{
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(677));
				}
                return;
			}

            // Both rejections return before any state changes, so a refused click leaves the
            // totals and the display as they were.
            if (m_nTempSelfBets[index] + m_nSelectChipValue > areaMaxBet)
            {
                if (m_Mother.m_Mother.m_Root.m_bOfflineMode == true)
                {
                    Debug.Log("超過該下注區域最大押注額" + areaMaxBet);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(678) + "\n" + areaMaxBet);
                }
                return;
            }
            
            // The stake is counted to the open section, which assumes the clicked spot lies in it.
            // The OK and reset buttons then follow the new section total.
            m_nAreaTotalBet[m_nState - 1] += m_nSelectChipValue;
            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);

            // The animation gets the spot's current top chip position and calls finished(index)
            // when done. finished redraws the stack from m_nTempSelfBets at that moment, which by
            // then includes the increment below.
            m_chipBetAniMags[m_nState - 1].showAndPlay(index, m_nSelectChipValue, m_MyBetUnits[index].m_TotalChip.getLastChipPos(), finished);
            m_nTempSelfBets[index] += m_nSelectChipValue;

            int total = m_Mother.getSelfTotalBet() + m_nSelectChipValue;
            m_Mother.setSelfTotalBet(total);

            m_Mother.m_Mother.m_Root.playSound("chip2");

            m_MyBetUnits[index].setMyMoney(m_nTempSelfBets[index]);
            m_MyBetUnits[index].setMoneyColor(0);
        }

        public void finished(int index)
        {
            m_MyBetUnits[index].setTotalChip(m_nTempSelfBets[index]);
        }

        public bool isOpen()
        {
            if (m_nState > 0) return true;
            return false;
        }

        public void openBetArea(int index)
        {
            openBetArea(index, -1);
        }

        public void openBetArea(int index, int value)
        {
            // Index 0 closes the panel, 1 to 4 open that section, and anything else is ignored.
            // value picks a preset scroll stop in the section's unit; -1 opens the unit where it
            // was.
            if(index < 0 || index > 4) return;

            if (index == 0)
            {
                gameObject.SetActive(false);

                for (i = 0; i < m_MyBetAreaUnits.Length; i++)
                {
                    m_MyBetAreaUnits[i].close();
                    m_chipBetAniMags[i].stopAll();
                }

                for (i = 0; i < m_aniBtnChips.Length; ++i)
                {
                    m_aniBtnChips[i].directReset();
                }
            }

            if (index > 0)
            {
                // When betting is blocked, this returns before m_nState changes, so the previously
                // open section stays recorded.
                if (m_Mother.m_Mother.m_nState != 0 || m_Mother.isConfirmBet() == true) return;
                if (m_nState > 0 && m_nState < 5)
                {
                    m_MyBetAreaUnits[m_nState - 1].close();
                    m_chipBetAniMags[m_nState - 1].stopAll();
                }

                // Opening a section discards unconfirmed temp stakes from any other section by
                // recopying the parent's stakes; the section totals and the own total are counted
                // again from them.
                System.Array.Copy(m_Mother.m_nSelfBets, m_nTempSelfBets, m_nTempSelfBets.Length);
                for (i = 0; i < 4; i++) m_nAreaTotalBet[i] = 0;
                // For example, with 100 unconfirmed on spot 15 in section 2, opening section 3
                // sets spot 15 back to the parent's stored value and drops 100 from the own total.
                for (i = 0; i < 50; i++) m_nAreaTotalBet[getSpotArea(i)] += m_nTempSelfBets[i];
                m_Mother.setSelfTotalBet(m_nAreaTotalBet[0] + m_nAreaTotalBet[1] + m_nAreaTotalBet[2] + m_nAreaTotalBet[3]);
                refreshAreaBet(index);

                gameObject.SetActive(true);
                m_MyBetAreaUnits[index - 1].open(value);
                m_aniBtnChips[m_nSelectChip].directResetAndPlay();
            }

            // For index 0 the button helpers get -1 and return without changing the buttons.
            m_nState = index;
            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);
            m_Mother.m_Mother.setBtnConfirmAni();
        }

        public void selectChip(int index)
        {
            if (index < 0 || index > 5) return;
            if (m_bSelectChip == false) return;

            // The previous button's animation is finished only when the choice changes, so
            // re-selecting the same chip just replays it.
            if (m_nSelectChip != index) m_aniBtnChips[m_nSelectChip].finisheReset();

            m_nSelectChip = index;
            m_aniBtnChips[m_nSelectChip].play();
            m_nSelectChipValue = m_Mother.m_Mother.m_nChipValue[m_nSelectChip];

            if (m_bPlayChipSound == true) m_Mother.m_Mother.m_Root.playSound("chip1");
        }

        public void onClickOk()
        {
            if (m_nState <= 0 || m_nState > 4) return;

            m_Mother.m_Mother.m_Root.playSound("button");

            // Committing here is the only path from the staged stakes to the parent's m_nSelfBets.
            // Closing afterwards does not recopy, because only opening a section does.
            System.Array.Copy(m_nTempSelfBets, m_Mother.m_nSelfBets, m_nTempSelfBets.Length);
            m_Mother.refreshBet();
            openBetArea(0);

            m_Mother.m_Mother.setBtnConfirmAni();
        }

        public void onClickReset()
        {
            if (m_nState <= 0 || m_nState > 4) return;
            // Only the open section's spots are zeroed, using the same split as getSpotArea; other
            // sections' staged stakes stay.
            if (m_nState == 1) // 單點
            {
                for (i = 0; i <= 12; i++)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

                i = 48;
                m_MyBetUnits[i].reset();
                m_nTempSelfBets[i] = 0;

                i = 49;
                m_MyBetUnits[i].reset();
                m_nTempSelfBets[i] = 0;
            }
            else if (m_nState == 2) // 閒
            {
                for (i = 13; i <= 26; i++)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }
            }
            else if (m_nState == 3) // 莊
            {
                for (i = 27; i <= 41; i++)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }
            }
            else if (m_nState == 4) // 四色
            {
                for (i = 42; i <= 47; i++)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }
            }

            // The own total drops by the section's staged sum before that sum is cleared, so these
            // two steps must stay in this order.
            int total = m_Mother.getSelfTotalBet() - m_nAreaTotalBet[m_nState - 1];
            m_Mother.setSelfTotalBet(total);

            m_nAreaTotalBet[m_nState - 1] = 0;

            m_Mother.m_Mother.m_Root.playSound("button");
            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);
        }

        public void reset()
        {
            // Closes the panel, then zeroes every staged stake, spot display, other-players label
            // and section total. The parent's own total and the recorded section totals are left
            // alone.
            openBetArea(0);

            for (i = 0; i < 50; i++)
            {
                m_MyBetUnits[i].reset();
                m_nTempSelfBets[i] = 0;
                if (m_txtOtherMoney[i] != null) m_txtOtherMoney[i].text = "0";
            }

            for (i = 0; i < 4; i++) m_nAreaTotalBet[i] = 0;
        }

        /// <summary>
        /// Keeps the current section totals so that onContinueClick can restore them;
        /// clearAreaRecordBet empties the copy.
        /// </summary>
        public void setAreaRecordBet()
        {
            for (i = 0; i < 4; i++) m_nAreaRecordTotalBet[i] = m_nAreaTotalBet[i];
        }

        public void clearAreaRecordBet()
        {
            for (i = 0; i < 4; i++) m_nAreaRecordTotalBet[i] = 0;
        }

        public void refreshAllBet()
        {
            for (i = 0; i < 50; i++)
            {
                m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMoneyColor(0);
            }
        }

        public void refreshAreaBet(int areaIndex)
        {
            if (areaIndex == 1)
            {
                for (i = 0; i <= 12; i++)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }

                i = 48;
                m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMoneyColor(0);

                i = 49;
                m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMoneyColor(0);
            }
            else if (areaIndex == 2)
            {
                for (i = 13; i <= 26; i++)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
            else if (areaIndex == 3)
            {
                for (i = 27; i <= 41; i++)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
            else if (areaIndex == 4)
            {
                for (i = 42; i <= 47; i++)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
        }

        /// <summary>
        /// Restores only the section totals from the snapshot; staged spot stakes and displays are
        /// not changed here.
        /// </summary>
        public void onContinueClick()
        {
            for (i = 0; i < 4; i++)
            {
                m_nAreaTotalBet[i] = m_nAreaRecordTotalBet[i];
            }
        }

        /// <summary>
        /// Zeroes the staged stakes and section totals without redrawing spots or touching the
        /// parent's total. betFail does exactly the same.
        /// </summary>
        public void onCancelClick()
        {
            for (i = 0; i < 50; i++)
            {
                m_nTempSelfBets[i] = 0;
            }

            for (i = 0; i < 4; i++)
            {
                m_nAreaTotalBet[i] = 0;
            }
        }

        public void betFail()
        {
            onCancelClick();
        }

        public void refreshOtherMoney()
        {
            for (i = 0; i < 50; i++)
            {
                if (m_txtOtherMoney[i] == null) continue;

                // Spots 0, 3, 7 and 10 show the sum of three entries of the parent's m_nTotalBets
                // (0 to 2, 3 to 5, 7 to 9 and 10 to 12). Every other spot shows its own entry, and
                // spots without a label are skipped.
                if (i == 0) // 點數1
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[0] + m_Mother.m_nTotalBets[1] + m_Mother.m_nTotalBets[2]).ToString();
                }
                else if (i == 3) // 點數2
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[3] + m_Mother.m_nTotalBets[4] + m_Mother.m_nTotalBets[5]).ToString();
                }
                else if (i == 7) // 點數3
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[7] + m_Mother.m_nTotalBets[8] + m_Mother.m_nTotalBets[9]).ToString();
                }
                else if (i == 10) // 點數4
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[10] + m_Mother.m_nTotalBets[11] + m_Mother.m_nTotalBets[12]).ToString();
                }
                else
                {
                    m_txtOtherMoney[i].text = m_Mother.m_nTotalBets[i].ToString();
                }
            }
        }

        private void setBtnOK(int areaIndex)
        {
            // A negative index, as when the panel is closed, leaves the button as it is.
            if (areaIndex < 0) return;

            // A staged stake in the section makes the OK button pulse with the "bu4" sprite set;
            // an empty section stops the pulse and uses the "bu6" set.
            if (m_nAreaTotalBet[areaIndex] > 0)
            {
                m_aniBtnOK.play();

                m_btnOK.normalSprite = "bu4_1";
                m_btnOK.hoverSprite = "bu4_1";
                m_btnOK.pressedSprite = "bu4_2";
                m_btnOK.disabledSprite = "bu4_3";
            }
            else
            {
                m_aniBtnOK.stop();

                m_btnOK.normalSprite = "bu6_1";
                m_btnOK.hoverSprite = "bu6_1";
                m_btnOK.pressedSprite = "bu6_2";
                m_btnOK.disabledSprite = "bu6_3";
            }
        }

        private int getSpotArea(int spot)
        {
            // Returns the zero-based section of a spot: 49 gives 0, 20 gives 1, 41 gives 2 and 45
            // gives 3.
            if (spot <= 12 || spot >= 48) return 0;
            if (spot <= 26) return 1;
            if (spot <= 41) return 2;
            return 3;
        }

        private void setBtnReset(int areaIndex)
        {
            if (areaIndex < 0) return;

            // The reset button is only enabled while the open section has a staged stake.
            if (m_nAreaTotalBet[areaIndex] > 0)
            {
                m_btnReset.isEnabled = true;
            }
            else
            {
                m_btnReset.isEnabled = false;
            }
        }
    }
}

/*
 * Raises every bet slot at once: a click adds one to each slot, and holding the button keeps
 * adding through tick, which must be called regularly by its owner. addBetNumber reads the slot
 * amounts shown by Game04Main, caps each one at a level-based maximum, and lowers the step while
 * the total costs more than the player's money. It then writes the slots back, clears each slot's
 * rebet flag and updates the total.
 */
using UnityEngine;

namespace Game04
{
    public class CBtnBetAll
    {
        public bool m_bPress = false;
        private int m_iTick = 0;
        /// <summary>
        /// One entry per bet slot, sized 8 in the constructor.
        /// </summary>
        private int[] m_aryIBaseBet;
        private int iMaxBet = 100;
        private int iMaxCount;
        private int iTotalBet;

        public CBtnBetAll() { }

        public CBtnBetAll(GameObject objBtn)
        {
            UIEventListener.Get(objBtn).onPress = onBtnPress;
            UIEventListener.Get(objBtn).onClick = onBtnClick;
            m_aryIBaseBet = new int[8];
        }

        public void tick()
        {
            if (m_bPress)
            {
                // Acts every third tick, adding 1 after tick 15 and 4 after tick 60; early ticks
                // add nothing, so a short press counts only as its click.
                if (m_iTick % 3 == 0)
                {
                    if (m_iTick > 60)
                        addBetNumber(4);
                    else if (m_iTick > 15)
                        addBetNumber(1);
                }
                m_iTick++;
            }
        }

        public void addBetNumber(int iBet)
        {
            iMaxBet = 100;
            iMaxCount = 0;
            iTotalBet = 0;

            if (Game04Main.m_bTestMode == false)
            {
                // The cap is five per level, with level 0 treated as level 1, and never above 100:
                // level 7 gives 35, level 30 gives 150, which is cut to 100. Test mode keeps 100.
                if (Lobby.BasicInfo.Level == 0)
                {
                    iMaxBet = 5;
                }
                else
                    iMaxBet = Lobby.BasicInfo.Level * 5;

                if (iMaxBet > 100) iMaxBet = 100;
            }

            for (int i = 0; i < Game04Main.instance.m_aryNumBet.Length; i++)
            {
                // After a rebet-all, the slots start from zero instead of the amounts shown.
                if (Game04Main.instance.m_bReBetAll) m_aryIBaseBet[i] = 0;
                else m_aryIBaseBet[i] = int.Parse(Game04Main.instance.m_aryNumBet[i].text);

                m_aryIBaseBet[i] += iBet;
                if (m_aryIBaseBet[i] >= iMaxBet)
                {
                    m_aryIBaseBet[i] = iMaxBet;
                    iMaxCount++;
                }

                // Each bet unit costs 10 in money.
                iTotalBet += m_aryIBaseBet[i] * 10;
            }

            // If the total costs too much, the call retries with a step one smaller, for example 4
            // then 3. At step 1 it plays a sound, shows a message and ends the hold instead.
            if (Game04Main.m_bTestMode == false && iTotalBet > Lobby.BasicInfo.Money)
            {
                if (iBet == 1)
                {
                    CSoundPlayer.instance.play(12);
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok); 
                    m_bPress = false;
                    return;
                }
                addBetNumber(iBet - 1);
                return;
            }
            Game04Main.instance.m_bReBetAll = false;

            // When every slot has reached the cap, the player is told and the hold repeat stops.
            if (iMaxCount >= m_aryIBaseBet.Length)
            {
                if (iMaxBet == 100)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + iMaxBet.ToString(), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                m_bPress = false;
            }

            for (int i = 0; i < m_aryIBaseBet.Length; i++)
            {
                Game04Main.instance.m_aryNumBet[i].text = m_aryIBaseBet[i].ToString();
                Game04Main.instance.m_aryBtnBet[i].m_bReBet = false;
            }

            Game04Main.instance.setTotalBet(iTotalBet);
            CSoundPlayer.instance.play(12);
        }

        void onBtnPress(GameObject go, bool state)
        {
            // Resetting the counter makes each new hold wait before it starts repeating.
            m_bPress = state;
            m_iTick = 0;
        }

        void onBtnClick(GameObject go)
        {
            addBetNumber(1);
        }
    }
}

/*
 * Lays out stacks of chip sprites that depict an amount. The amount is split greedily into counts
 * per chip denomination using GameData.ChipValue. The counts are then spread over the child
 * sprites of the Chips stacks, highest denomination first. The bet and result setters run the same
 * split and layout. setLabel writes the amount as text and picks a status sprite.
 */
using UnityEngine;

namespace Game64
{
    public class BetChips : MonoBehaviour
    {
        public GameObject[] Chips;
        public UILabel label;
        public UISprite goLabel;

        /// <summary>
        /// Loop counters kept as fields and shared by both setters.
        /// </summary>
        private int i;
        private int j;

        /// <summary>
        /// Number of denominations; ChipValue and ChipName must each hold at least this many
        /// entries.
        /// </summary>
        private int m_nChipValueLength = 6;

        public int bet
        {
            set
            {
                // Greedy split from index 5 down. For example, with ChipValue[5] = 50000 and a
                // value of 120000, tt[5] becomes 2 and 20000 carries down to index 4. Any
                // remainder below ChipValue[0] is not drawn.
                int allBet = value;
                int[] tt = new int[m_nChipValueLength];
                for (i = (m_nChipValueLength - 1); i >= 0; i--)
                {
                    tt[i] = allBet / GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                    allBet -= GameRoot.instance.m_GameMain.m_GameData.ChipValue[i] * tt[i];
                }

                int chipNum = m_nChipValueLength - 1;

                // Each stack holds one denomination, because chipNum changes only at a stack's
                // first child and after the stack. A denomination with more chips than one stack
                // has children spills into the next stack.
                for (i = 0; i < Chips.Length; i++)
                {
                    GameObject t2 = Chips[i];
                    for (j = 0; j < t2.transform.childCount; j++)
                    {
                        if (j == 0)
                        {
                            // Skips denominations with no chips left, stopping at index 0. With a
                            // value of 0 every count is 0 and every sprite ends up hidden.
                            for (; chipNum > 0 && (chipNum <= (m_nChipValueLength - 1)) && tt[chipNum] == 0; chipNum--) ;
                        }

                        UISprite tsprite = t2.transform.GetChild(j).GetComponent<UISprite>();
                        // Hidden first, so slots beyond the remaining chips stay off.
                        tsprite.gameObject.SetActive(false);

                        if (chipNum >= 0 && chipNum <= (m_nChipValueLength - 1) && tt[chipNum] > 0)
                        {
                            tsprite.gameObject.SetActive(true);
                            tsprite.spriteName = GameRoot.instance.m_GameMain.m_GameData.ChipName[chipNum];
                            tt[chipNum]--;
                        }
                    }
                    // Moves on once the current denomination is used up; the skip at the next
                    // stack's first child covers any further empty ones.
                    if (chipNum > 0 && chipNum <= (m_nChipValueLength - 1) && tt[chipNum] == 0)
                        chipNum--;
                }
            }
        }

        public int result
        {
            set
            {
                // Same greedy split and layout as bet; see the comments there.
                int allBet = value;
                int[] tt = new int[m_nChipValueLength];
                for (i = (m_nChipValueLength - 1); i >= 0; i--)
                {
                    tt[i] = allBet / GameRoot.instance.m_GameMain.m_GameData.ChipValue[i];
                    allBet -= GameRoot.instance.m_GameMain.m_GameData.ChipValue[i] * tt[i];
                }

                int chipNum = m_nChipValueLength - 1;

                for (i = 0; i < Chips.Length; i++)
                {
                    GameObject t2 = Chips[i];
                    for (j = 0; j < t2.transform.childCount; j++)
                    {
                        if (j == 0)
                        {
                            for (; chipNum > 0 && (chipNum <= (m_nChipValueLength - 1)) && tt[chipNum] == 0; chipNum--) ;
                        }
                        
                        UISprite tsprite = t2.transform.GetChild(j).GetComponent<UISprite>();
                        tsprite.gameObject.SetActive(false);

                        if (chipNum >= 0 && chipNum <= (m_nChipValueLength - 1) && tt[chipNum] > 0)
                        {
                            tsprite.gameObject.SetActive(true);
                            tsprite.spriteName = GameRoot.instance.m_GameMain.m_GameData.ChipName[chipNum];
                            tt[chipNum]--;
                        }
                    }
                    if (chipNum > 0 && chipNum <= (m_nChipValueLength - 1) && tt[chipNum] == 0)
                        chipNum--;
                }
            }
        }

        public void setLabel(int value, int type)
        {
            if (label != null)
            {
                // Zero shows an empty label rather than 0.
                label.text = value == 0 ? string.Empty : value.ToString();
            }
            if (goLabel != null)
            {
                // type 2 and type 1 show the status sprite under different sprite names; any other
                // type hides it.
                if (type == 2)
                {
                    goLabel.gameObject.SetActive(true);
                    goLabel.spriteName = "BetMoneyLocking";
                    return;
                }
                else if (type == 1)
                {
                    goLabel.gameObject.SetActive(true);
                    goLabel.spriteName = "BetMoney";
                    return;
                }
                else
                {
                    goLabel.gameObject.SetActive(false);
                    return;
                }
            }
        }
    }
}

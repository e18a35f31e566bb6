using System.Collections.Generic;
using UnityEngine;

namespace Game35
{
    /// <summary>
    /// The 15 cards of the board (its CCardUnit children, in order), driven each frame. A card's
    /// face is the field value of its cell; a held cell keeps its card while the others flip to
    /// the next result, groups of a result get a hold frame each, and at the end the cells that
    /// won nothing are shaded.
    /// </summary>
    public class CStandardCardMachina : MonoBehaviour
    {
        private CCardUnit[] cards;
        private CSingleField lastField;

        private CCardUnit[] Cards
        {
            get
            {
                if (cards == null)
                    cards = GetComponentsInChildren<CCardUnit>(true);
                return cards;
            }
        }

        void Update()
        {
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].tick();
        }

        public void reset()
        {
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].reset();
        }

        public bool isAnyCardRun()
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (Cards[i].m_bRun)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears every hold frame, word and shade.
        /// </summary>
        public void resultsReset()
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i].holdeOutFrame._alpha = CRes._ALPHA_FALSE;
                Cards[i].holdeWord._alpha = CRes._ALPHA_FALSE;
                Cards[i].nomoneyShade._alpha = CRes._ALPHA_FALSE;
                Cards[i].m_base._alpha = 1f;
            }
        }

        public void turnAround()
        {
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].setToBack();
        }

        public void setCardInit(int[] fields)
        {
            for (int i = 0; i < Cards.Length && i < fields.Length; i++)
                Cards[i].directSetCardNumber(fields[i]);
        }

        public void setPreCardDestination(CSingleField field)
        {
            lastField = field;
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].setDestination(field.fields[i]);
        }

        public void prefabRevealAll()
        {
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].PrefabLongFlipAndReveil();
        }

        public void firstStart(CSingleField field)
        {
            lastField = field;
            for (int i = 0; i < Cards.Length; i++)
                Cards[i].longFlipAndReveil(field.fields[i]);
        }

        /// <summary>
        /// Cells held on the shown result keep their card; the rest flip to the incoming one.
        /// </summary>
        public void holdRrveal(CSingleField exist, CSingleField incoming)
        {
            lastField = incoming;
            for (int i = 0; i < Cards.Length; i++)
            {
                if (!exist.hold[i])
                    Cards[i].longFlipAndReveil(incoming.fields[i]);
            }
        }

        /// <summary>
        /// Each winning group's held cells get the hold frame of the group's number (0..4).
        /// </summary>
        public void insertNewResult(List<CResult> results, bool[] hold)
        {
            if (results == null)
                return;
            for (int r = 0; r < results.Count; r++)
            {
                for (int i = 0; i < Cards.Length; i++)
                {
                    if (results[r].path[i] && hold[i])
                        Cards[i].setToHolde(r % 5);
                }
            }
        }

        public void bonusHoldeCardAnimate(bool[] bonusLocation)
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (bonusLocation[i])
                    Cards[i].setToHolde(6);
            }
        }

        public void bonusRemoveFrame(bool[] bonusLocation)
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (bonusLocation[i])
                    Cards[i].holdeOutFrame._alpha = CRes._ALPHA_FALSE;
            }
        }

        public void freeHoldeCardAnimate(bool[] freeLocation, bool[] hold)
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (freeLocation[i])
                    Cards[i].setToHolde(5);
            }
        }

        /// <summary>
        /// Cells not held on the last result won nothing and are shaded.
        /// </summary>
        public void finalNoMoneyLocationOnBlack(bool[] holdLocation)
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (!holdLocation[i])
                    Cards[i].coverBlack();
            }
        }

        /// <summary>
        /// Back from the free rounds: the base game's last result stands again, its held cells
        /// framed (free cells with the free frame) and the others shaded.
        /// </summary>
        public void setToLastResult(CSingleField field, bool[] freeLocation)
        {
            lastField = field;
            for (int i = 0; i < Cards.Length; i++)
            {
                if (freeLocation[i])
                {
                    Cards[i].directSetCardNumber(field.fields[i]);
                    Cards[i].directSetHolde(5);
                }
                else if (field.hold[i])
                {
                    Cards[i].directSetCardNumber(field.fields[i]);
                    Cards[i].directSetHolde(0);
                }
                else
                {
                    Cards[i].directSetCard(field.fields[i]);
                }
            }
        }

        /// <summary>
        /// The round is over: cards that are not held on the last result fade.
        /// </summary>
        public void checkEnd()
        {
            for (int i = 0; i < Cards.Length; i++)
            {
                if (lastField == null || !lastField.hold[i])
                    Cards[i].setToAlpha();
            }
        }
    }
}

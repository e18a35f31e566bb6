/*
 * Shows one table: its 1-based number, its seated count, and up to 24 person sprites. setNumber
 * shows or hides only the sprites between the old and new counts, tracked in m_nNowNumber, and a
 * negative value resets to zero. playerEnter and playerExit step the count by one. click hands the
 * table number to the owning TablePanel.
 */
using UnityEngine;

namespace Game27
{
    public class Table : MonoBehaviour
    {
        public int m_nTableNo;
        public UILabel m_txtTableNo;
        public UILabel m_txtNumber;
        /// <summary>
        /// Display capacity. Counts above this still show in the label, but indices past the array
        /// are skipped.
        /// </summary>
        public UISprite[] m_sprPerson = new UISprite[24];
        private TablePanel m_Mother;
        private int m_nNowNumber;

        /// <summary>
        /// hide runs after setNumber(0) so that every person sprite starts hidden whatever the
        /// prefab had.
        /// </summary>
        public void init(TablePanel mother, int tableNo)
        {
            this.m_Mother = mother;
            this.setTableNo(tableNo);
            this.setNumber(0);
            this.hide();
        }

        public void setTableNo(int value)
        {
            this.m_nTableNo = value;
            this.m_txtTableNo.text = (this.m_nTableNo + 1).ToString();
        }

        /// <summary>
        /// Example: going from 2 to 5 shows sprites 2, 3 and 4, and going from 5 to 3 hides sprites
        /// 4 and 3.
        /// </summary>
        public void setNumber(int value)
        {
            // A negative value hides the shown sprites and resets both the count and the label to
            // 0.
            if (value < 0)
            {
                for (int index = 0; index < this.m_nNowNumber; ++index)
                {
                    if (this.m_nNowNumber - index - 1 < this.m_sprPerson.Length)
                        this.m_sprPerson[this.m_nNowNumber - index - 1].alpha = 0.0f;
                }
                this.m_nNowNumber = 0;
                this.m_txtNumber.text = this.m_nNowNumber.ToString();
            }
            else
            {
                this.m_txtNumber.text = value.ToString();
                int delta = value - this.m_nNowNumber;
                if (delta > 0)
                {
                    for (int index = 0; index < delta; ++index)
                    {
                        if (this.m_nNowNumber + index < this.m_sprPerson.Length)
                        {
                            // Random.Range with int arguments excludes the upper bound, so this
                            // gives 0 to 3; values 2 and 3 both pick p3.
                            int look = Random.Range(0, 4);
                            UISprite personSprite = this.m_sprPerson[this.m_nNowNumber + index];
                            string spriteName;
                            switch (look)
                            {
                                case 0:
                                    spriteName = "p1";
                                    break;
                                case 1:
                                    spriteName = "p2";
                                    break;
                                default:
                                    spriteName = "p3";
                                    break;
                            }
                            personSprite.spriteName = spriteName;
                            this.m_sprPerson[this.m_nNowNumber + index].alpha = 1f;
                        }
                    }
                }
                else if (delta < 0)
                {
                    int removed = delta * -1;
                    for (int index = 0; index < removed; ++index)
                    {
                        if (this.m_nNowNumber - index - 1 < this.m_sprPerson.Length)
                            this.m_sprPerson[this.m_nNowNumber - index - 1].alpha = 0.0f;
                    }
                }
                this.m_nNowNumber = value;
            }
        }

        public void playerEnter() => this.setNumber(this.m_nNowNumber + 1);

        /// <summary>
        /// At count 0 this passes -1, which takes the reset path, so the count never goes below
        /// zero.
        /// </summary>
        public void playerExit() => this.setNumber(this.m_nNowNumber - 1);

        public void hide()
        {
            for (int index = 0; index < this.m_sprPerson.Length; ++index)
                this.m_sprPerson[index].alpha = 0.0f;
        }

        public void click() => this.m_Mother.enterOneTable(this.m_nTableNo);
    }
}

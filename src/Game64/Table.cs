/*
 * Represents one machine seat in the table list. It shows the table number and player count, draws
 * up to one icon per child of m_players, and sends an enter request when its button is clicked.
 * TableMachine creates these and sets index and then number; the number setter refreshes the
 * button and the icons through updateUI.
 */
using UnityEngine;

namespace Game64
{
    /// <summary>
    /// 娃娃機專用的 UI 元件
    /// </summary>
    public class Table : MonoBehaviour
    {
        public UILabel m_txtTableNumber;
        public UILabel m_txtPeopleNumber;
        public Transform m_players;
        public UIButton m_btnEnter;

        public GameObject m_goEffect;

        private UISprite[] m_sprPerson;
        private int i = 0;

        private int tableNumber = 0;
        private int ran = 0;

        // =================
        private void Awake()
        {
            // One sprite per child of m_players; the child count sets how many people icons can be
            // shown.
            int max = m_players.childCount;
            m_sprPerson = new UISprite[max];
            for (i = 0; i < max; i++)
            {
                m_sprPerson[i] = m_players.GetChild(i).GetComponent<UISprite>();
            }

            // Registered once here, so every click on the enter button goes to onSelectTable.
            UIEventListener.Get(m_btnEnter.gameObject).onClick = onSelectTable;
        }

        /// <summary>
        /// 設定順序
        /// </summary>
        public int index
        {
            set
            {
                tableNumber = value;
                m_txtTableNumber.text = tableNumber.ToString();
            }
        }

        /// <summary>
        /// 設定人數
        /// </summary>
        public int number
        {
            // Reads the count back from the label and returns 0 when the text is not a whole
            // number.
            get 
            {
                int output;
                if (int.TryParse(m_txtPeopleNumber.text, out output))
                {
                    return output;
                }
                return 0;
            }

            set
            {
                // Values above 100 are ignored and the previous count stays shown; a count of 100
                // marks the table as full.
                if (value > 100)
                    return;

                m_txtPeopleNumber.text = value.ToString();
                updateUI();
            }
        }

        /// <summary>
        /// 點選座位
        /// </summary>
        public void onSelectTable(GameObject go)
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.enterBt);

            // Without a current network connection, only the click sound plays.
            if (GameNetworkMgr.Current == null)
                return;

            // 延時 30秒才會真正關閉 loading 畫面
            XMain.instance.ShowLoading(null, 30, true);

            // Enter request: command byte 0x0B followed by the table number cast to a byte, which
            // keeps only the low eight bits of numbers above 255.
            // TableMachine.OnRecvEnterMachineResponse closes the loading screen shown above.
            byte[] data = { 0x0B, (byte)tableNumber };

            bool send = GameNetworkMgr.Current.Transmit(data);
            // Stored right after sending, before any reply arrives.
            GameRoot.instance.m_nTableNum = tableNumber;
        }

        /// <summary>
        /// Disables entering at 100 players, then shows the first number icons and hides the rest.
        /// </summary>
        private void updateUI()
        {
            // 滿位要關閉
            if (number >= 100)
            {
                m_btnEnter.isEnabled = false;
                m_goEffect.SetActive(false);
            }
            else
            {
                m_btnEnter.isEnabled = true;
                m_goEffect.SetActive(true);
            }

            for (i = 0; i < m_sprPerson.Length; i++)
            {
                if (number >= i + 1)
                {
                    // Only a newly shown icon gets a random look, one of three sprites from
                    // Random.Range(0, 3), which yields 0, 1 or 2. Icons that are already visible
                    // keep their look when the count changes.
                    if (m_sprPerson[i].alpha == 0)
                    {
                        ran = Random.Range(0, 3);

                        m_sprPerson[i].spriteName = (ran == 0) ? "people_01" : (ran == 1) ? "people_02" : "people_03";
                        m_sprPerson[i].alpha = 1;
                    }

                }
                else
                {
                    m_sprPerson[i].alpha = 0;
                }
            }
        }

        /// <summary>
        /// Hides every icon without changing the count label, so the next count update gives each
        /// shown icon a fresh look; TableMachine calls this on each new table.
        /// </summary>
        public void hidePlayerIcon()
        {
            for (i = 0; i < m_sprPerson.Length; i++)
            {
                m_sprPerson[i].alpha = 0;
            }
        }

        // END
    }
}

/*
 * Fakes a server so the game can run without a network. After start-up it enters the game and adds
 * twenty sample players. It then cycles without end through countdown, bets, result and the 254
 * and 255 stage messages, all sent to m_GameMain. Update advances the stage by frame counts in
 * m_nTick, and RecvBet and RecvBetDouble answer the game's bet requests in place of the server.
 */
using UnityEngine;

namespace Game64
{
    /// <summary>
    /// 測試資料
    /// </summary>
    public class TestPanel : MonoBehaviour 
    {
        public enum Stage
        {
            eInit,
            eSendCountDown,
            eCountDown,
            eSendResult,
            eSend254,
            eSend255,
        }

        private Stage m_Stage = Stage.eInit;
       
        public GameObject m_goGameRoot;
        public GameObject m_goTableSelector;

        public Game64Main m_GameMain;

        private int m_nTick = 0;

        /// <summary>
        /// Twenty sample player names; RandomPlayerBet uses their array position as the player
        /// index.
        /// </summary>
        private string[] m_sOtherPlayers = 
        {
            "RentetiaRentetia999",
            "啦啦啦LA",
            "AMITGO",
            "每力果汁",
            "多拉B夢",
            "良辰吉時",
            "乖寶寶壞玩家",
            "到處去玩",
            "吃到飽餐廳",
            "三月咖啡館",
            "1000個日子",
            "桃子紅茶321",
            "OK贏錢錢",
            "RentetiaBaby",
            "最重要的小事",
            "熱帶淡水魚",
            "大吉大利",
            "StarStar",
            "Something",
            "測試人員724", 
        };

        /// <summary>
        /// Next player to bet in the current countdown; reset to 0 at the start of each countdown.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Frame on which the next random bet is placed; it steps up by 100.
        /// </summary>
        private int ranTick = 0;

        // ================= 
        private void Start()
        {
            m_Stage = Stage.eInit;
        }

        // ================= 
        /// <summary>
        /// 把玩家加入
        /// </summary>
        public void InitTest()
        {
            m_GameMain.Init(1);

            // 進入遊戲
            m_Stage = Stage.eSend255;
            m_nTick = 0;
            // Sends the first stage 255 now. The next Update sends it again with false and moves
            // on to eSendCountDown.
            m_GameMain.RecvServerStage(true, 255);
        }

        // ================= 
        public void RecvBet(int[] bets)
        {
            // Bets succeed only during the simulated countdown.
            if (m_Stage == Stage.eCountDown)
            {
                GameRoot.instance.m_GameMain.RecvServerBetSuccess(bets);
            }
            else
            {
                GameRoot.instance.m_GameMain.RecvServerBetFailed();
            }
        }

        // ==========雙倍局========
        public void RecvBetDouble(int stage)
        {
            // Both branches report success with an empty string, so every double bet succeeds.
            if (Random.Range(0, 2) == 0)
            {
                GameRoot.instance.m_GameMain.m_DoubleGameMgr.RecvServer(true, "");
            }
            else
            {
                GameRoot.instance.m_GameMain.m_DoubleGameMgr.RecvServer(true, "");
            }
        }

        // ================= 
        private void Update()
        {
            // The stage checks are separate ifs, not else-ifs, so a stage set by one block is
            // handled by the blocks below it in the same frame. For example, leaving eCountDown at
            // frame 600 also sends the result in that frame.
            if (m_Stage == Stage.eInit)
            {
                m_nTick++;
                // Frame 1 swaps the table selector for the game root; frame 30 sets up the game
                // and the players.
                if (m_nTick == 1)
                {
                    m_goTableSelector.SetActive(false);
                    m_goGameRoot.SetActive(true);
                }

                if (m_nTick == 30)
                {
                    // 清除
                    m_GameMain.Init(1);

                    for (int i = 0; i < m_sOtherPlayers.Length; i++)
                    {
                        AddPlayer(m_sOtherPlayers[i]);
                    }

                    // 進入遊戲
                    m_GameMain.RecvServerStage(true, 255);

                    m_nTick = 0;
                    m_Stage = Stage.eSendCountDown;
                
                }
            }

            if (m_Stage == Stage.eSendCountDown)
            {
                m_nTick++;
                // Waits 300 frames, then sends stage 20 and starts the betting window.
                if (m_nTick == 300)
                {
                    m_GameMain.RecvServerStage(false, 20);
                    m_nTick = 0;
                    m_Stage = Stage.eCountDown;
                }
            }

            if (m_Stage == Stage.eCountDown)
            {
                m_nTick++;
                if (m_nTick == 1)
                {                     
                    index = 0;

                    ranTick = 2;
                }

                // Frames 2 to 599 let RandomPlayerBet fire on frames 2, 102, 202, 302, 402 and
                // 502, so six players bet each round, always the first six in the list.
                if (m_nTick > 1 && m_nTick < 600)
                {
                    RandomPlayerBet();
                }

                if (m_nTick == 600)
                {
                    m_nTick = 0;
                    m_Stage = Stage.eSendResult;
                }
            }

            if (m_Stage == Stage.eSendResult)
            {
                m_nTick++;
                // Random.Range(0, 5) with int arguments yields 0 to 4.
                if (m_nTick == 1)
                    m_GameMain.RecvServerResult(Random.Range(0, 5), 100000);
                if (m_nTick == 31)
                {
                    m_nTick = 0;
                    m_Stage = Stage.eSend254;
                }
            }

            if (m_Stage == Stage.eSend254)
            {
                m_nTick++;
                if (m_nTick == 1)
                    m_GameMain.RecvServerStage(false, 254);

                // Stage 254 is held for 150 frames before stage 255 is sent.
                if (m_nTick == 151)
                {
                    m_nTick = 0;
                    m_Stage = Stage.eSend255;
                }
            }

            if (m_Stage == Stage.eSend255)
            {
                m_nTick++;
                if (m_nTick == 1)
                    m_GameMain.RecvServerStage(false, 255);

                // Both checks hit on the same frame, so stage 255 is sent once and the loop
                // returns to eSendCountDown. That block already ran earlier in this Update, so its
                // counting restarts on the next frame.
                if (m_nTick == 1)
                {
                    m_nTick = 0;
                    m_Stage = Stage.eSendCountDown;
                }
            }
        }

        // ================= 
        void AddPlayer(string playerName)
        {
            m_GameMain.AddPlayerDatas(playerName);
        }

        // ================= 
        private void RandomPlayerBet()
        {
            // Stops once every name has had a turn.
            if (index >= m_sOtherPlayers.Length)
                return;

            if (m_nTick == ranTick)
            {
                ranTick += 100;

                // Six bet slots; slot 0 starts at 100 but is overwritten like the others.
                int[] data = new int[6] { 100, 0, 0, 0, 0, 0 };

                int val = 0;
                int total = 0;
                for (int i = 0; i < 6; i++)
                {
                    // Each slot is 0 or, with even chance, a multiple of 100 from 0 to 9900.
                    if (Random.Range(0, 2) == 0)
                    {
                        val = 0;
                    }
                    else
                    {
                        val = Random.Range(0, 100) * 100;
                    }

                    if (i == 1 && data[0] == 0)
                    {
                        data[i] = val;
                    }
                    else
                    {
                        data[i] = val;
                    }

                    total += val;
                }

                // A bet that is zero in every slot is not sent, but the player index still
                // advances.
                if (total > 0)
                {
                    m_GameMain.RecvOtherPlayerBet(index, data);
                }
                index++;
            }


        }
    }
}

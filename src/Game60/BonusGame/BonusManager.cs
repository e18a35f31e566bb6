/*
 * Runs a bonus game in two phases. StartBonusGame stores the caller's callbacks and the bet, and
 * parses the server packet with PacketSolver. PlayBonus then shows the bonus root and plays the
 * entry sequence. When the player picks an animal, DramaSolver combines the packet, the bet and
 * the animal ID into the game info that the view plays. View events come back through
 * OnUpdateWinScore, OnBonusEnter, OnBonusExit and OnPlayEnd, which forward to the stored
 * delegates. StartBonusGame must come before PlayBonus so the packet and bet are in place when an
 * animal is chosen.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class BonusManager : MonoBehaviour
    {
        [SerializeField] GameObject m_head;
        [SerializeField] ViewManager m_viewMgr;

        /// <summary>
        /// Replaced by the parsed packet in StartBonusGame. Read when an animal is selected.
        /// </summary>
        private PacketData.PacketInfo m_packetInfo = new PacketData.PacketInfo();
        private PacketSolver m_packetSolver;
        private DramaSolver m_dramaSolver;

        private DelOnPlayEnd m_onPlayEnd;
        private DelOnUpdateWinScore m_onUpdateWinScore;
        private DelOnBonusEnter m_onBonusEnter;

        private bool m_bIsPlaying;//判斷是否播放比倍遊戲
        /// <summary>
        /// Set in OnSelectAnimal. OnUpdateWinScore reads its total win from it.
        /// </summary>
        private BonusData.GameInfo m_nowGameInfo;
        private int m_iBetValue = 0;

        bool m_bIsInit = false;

        public void Init()
        {
            // Runs its body only once. m_head is switched on for the view setup and hidden again
            // by ResetView, so the bonus stays hidden until PlayBonus.
            if (!m_bIsInit)
            {                
                m_head.SetActive(true);
                m_packetSolver = new PacketSolver();
                m_dramaSolver = new DramaSolver();
                m_viewMgr.Init();
                m_bIsInit = true;
                ResetView();
            }
        }

        /// <summary>
        /// Stores both the enter callback and the win score callback, then does the common setup.
        /// </summary>
        public void StartBonusGame(byte[] data, int iBetValue, DelOnPlayEnd _onPlayEnd, DelOnUpdateWinScore _onUpdateWinScore, DelOnBonusEnter _onBonusEnter)
        {
            m_onBonusEnter = _onBonusEnter;
            m_onUpdateWinScore = _onUpdateWinScore;
            StartBonusGame(data, iBetValue, _onPlayEnd);
        }

        /// <summary>
        /// Leaves m_onBonusEnter as an earlier call set it.
        /// </summary>
        public void StartBonusGame(byte[] data, int iBetValue, DelOnPlayEnd _onPlayEnd, DelOnUpdateWinScore _onUpdateWinScore)
        {
            m_onUpdateWinScore = _onUpdateWinScore;
            StartBonusGame(data, iBetValue, _onPlayEnd);
        }

        //收取server 封包 準備遊戲
        public void StartBonusGame(byte[] data, int iBetValue, DelOnPlayEnd _onPlayEnd)
        {
            // Parsing requires Init to have created m_packetSolver, so Init is called first.
            Init();
            m_onPlayEnd = _onPlayEnd;
            m_packetInfo = m_packetSolver.GetGameInfo(data);
            m_iBetValue = iBetValue;
        }

        public void PlayBonus()
        {
            // Ignored while a bonus is playing. OnPlayEnd clears the flag.
            if (m_bIsPlaying == false)
            {
                Init();
                m_head.SetActive(true);
                m_bIsPlaying = true;//啟動開始
                AnimationManager._headTransform = this.transform;//攝影機轉換實際遊戲UI座標的座標轉換
                m_viewMgr.ResetView();//shop切人圖片 且 設定聚光燈
                
                //shop捲動
                m_viewMgr.PlayBonusEnter(new SelectAnimalView.DelOnSelectAnimal(OnSelectAnimal), new ViewManager.DelOnBonusDoorIn(OnBonusEnter));//shop圖片捲動  轎車出場動作前的設置
            }
        }

        public bool GetBonusIsPlay()
        {
            return m_bIsPlaying;
        }

        //透過DramaSolver解出盤面
        private void OnSelectAnimal(byte _animalID)
        {            
            m_viewMgr.ChooseAnimal(_animalID);  //人物splier展現

            // The result depends on the chosen animal as well as the packet and bet saved in
            // StartBonusGame.
            m_nowGameInfo = m_dramaSolver.GetGameInfo(m_packetInfo, m_iBetValue, _animalID); //有選擇人物時解出盤面

            m_viewMgr.PlayAnimalDrama(m_nowGameInfo, new ViewManager.DelOnPlayEnd(OnPlayEnd), new WheelManager.DelOnUpdateWinScore(OnUpdateWinScore), new ViewManager.DelOnBonusDoorIn(OnBonusExit));//人物選擇 Spline播放
        }

        #region Event

        //比倍遊戲結束
        public void OnPlayEnd()
        {
            // Clears the playing flag and hides the bonus before notifying the caller, so the
            // caller can start another bonus from its callback.
            m_bIsPlaying = false;
            ResetView();

            // Releases the AnimationManager instance whose head transform was set in PlayBonus.
            AnimationManager.DestoryInstance();

            // 通知Machine已經播放完成
            if (m_onPlayEnd != null) m_onPlayEnd.Invoke();
        }

        public void OnUpdateWinScore()
        {
           TestDebug.Log("更新金幣: " + m_nowGameInfo.wheelResultInfo.iTotalWin);
            // Passes the total win of the current game info to the caller.
            if (m_onUpdateWinScore != null) m_onUpdateWinScore.Invoke(m_nowGameInfo.wheelResultInfo.iTotalWin);
        }

        public void OnBonusEnter()
        {
            TestDebug.Log("OnBonusEnter");
            // false is passed when the bonus door opens, and OnBonusExit passes true.
            if (m_onBonusEnter != null) m_onBonusEnter.Invoke(false);
        }

        public void OnBonusExit()
        {
            TestDebug.Log("OnBonusExit");
            if (m_onBonusEnter != null) m_onBonusEnter.Invoke(true);
        }

        #endregion

        //隱藏比倍遊戲
        private void ResetView()
        {
            m_head.SetActive(false);
        }

        #region DelegateDec
        //Bonus開門後透過Event傳遞是否要給機台操作 true < 開發機台操作
        public delegate void DelOnBonusEnter(bool _bIsEnter);

        //回傳播放結束
        public delegate void DelOnPlayEnd();

        //Bonus遊戲加分，需要金幣更新
        public delegate void DelOnUpdateWinScore(long score);
        #endregion
    }
}

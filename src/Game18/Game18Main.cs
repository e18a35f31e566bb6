using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game18
{
    /// <summary>
    /// Root of the five-card game: holds the card prefabs, the stage and finish state its parts
    /// read, plays their sounds and ticks the table each frame. A round is two Play presses: the
    /// deal, after whose reveal the player keeps cards, then the draw, after whose reveal the win
    /// is run into the money.
    /// Seat answer (11): [1] command, [2] machine number; the rest is not read.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x5 card codes,
    /// [1] win kind (below 4 lights cards, see CNormalMachina.slowReveal). History (184) is ignored.
    /// Draw (the second press): [1] 21, [1] x5 keep flags (1 kept, 0 drawn anew, as
    /// CNormalMachina.getReserveMap gives them); its answer (command 21) has the result's layout,
    /// the hand after the draw (kept cards as dealt) and the round's win.
    /// </summary>
    public class Game18Main : GameInstance
    {
        public static bool m_bTestMod = false;

        public CGameControlMgr m_GameControl;
        public CNormalMachina m_NormalMachina;
        public CMessageShower m_MessageShower;
        public CInfo m_Info;
        public UISprite m_InfoSprite;
        public UIPanel m_InfoPanel;
        public GameObject m_PrefabCard;
        public GameObject m_prefabCardLight;
        public GameObject m_prefabKeepCard;
        public AudioClip[] m_AllSounds;

        /// <summary>Stage markers lit by the message shower, 0 to 3.</summary>
        public int m_iCurrentStage;
        /// <summary>1 deals every card in from the left, 2 flips the cards in place.</summary>
        public int m_iFinishState = 2;
        /// <summary>Set when a bet is raised; the message shower checks the event status once.</summary>
        public bool bCheck;
        /// <summary>The dealt hand is shown: cards may be kept and Play draws.</summary>
        public bool m_bRevealDone;
        /// <summary>The cards on the way are the draw's: their reveal ends the round.</summary>
        private bool m_bDraw;
        private bool m_bPlaying;
        public long m_lServerMoney;
        public long m_lWinMoney;
        public List<int> m_aryResultCards = new List<int>();
        public int m_iWinKind;

        public bool getTestMode
        {
            get { return m_bTestMod; }
        }

        /// <summary>
        /// The table is built when the scene loads: the seat answer (gameInitialData) comes while
        /// the game still waits behind the machine selector, before its Start.
        /// </summary>
        private void Awake()
        {
            m_NormalMachina.initNormalMachina(gameObject);
            m_MessageShower.initMessageShower(gameObject);
        }

        private void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
        }

        private void Update()
        {
            m_NormalMachina.tick();
            m_MessageShower.tick();
        }

        public void playSound(int index, bool loop)
        {
            if (m_bTestMod || m_AllSounds == null || index < 0 || index >= m_AllSounds.Length)
                return;
            SoundPlayer.PlaySound(m_AllSounds[index], loop);
        }

        /// <summary>
        /// Marks the cards whose point another card of the hand shares (pairs, three or four of a
        /// kind); empty slots (code 0) never match.
        /// </summary>
        public List<bool> judgeRemainCard(List<int> cards)
        {
            List<bool> win = new List<bool>();
            for (int i = 0; i < cards.Count; i++)
            {
                bool match = false;
                for (int j = 0; j < cards.Count && cards[i] > 0; j++)
                {
                    if (j != i && cards[j] > 0 && (cards[j] - 1) / 4 == (cards[i] - 1) / 4)
                        match = true;
                }
                win.Add(match);
            }
            return win;
        }

        public void flashPic(bool bOn)
        {
            if (bOn)
                m_NormalMachina.setCardLight();
            else
                m_NormalMachina.stopLight();
        }

        /// <summary>
        /// After the deal the cards may be kept; after the draw the win or game-over banner shows
        /// and the win is run, and Play deals the next round.
        /// </summary>
        public void slowCardRevealDone()
        {
            if (!m_bDraw)
            {
                m_bRevealDone = true;
                m_NormalMachina.startSense();
                m_MessageShower.toStateSelectReserve();
                return;
            }
            m_bDraw = m_bPlaying = false;
            m_MessageShower.toStateContinueWL(m_lWinMoney > 0);
            m_GameControl.scoreValue = m_lWinMoney;
            m_GameControl.RunScoreAfterFlash();
        }

        public void resetHelpCallBack()
        {
            m_InfoPanel.gameObject.SetActive(true);
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            m_iCurrentStage = 0;
            m_bRevealDone = m_bDraw = m_bPlaying = false;
            m_NormalMachina.reset();
        }

        /// <summary>
        /// The Play button: on a dealt hand it sends the draw with the kept cards (the others are
        /// cleared); otherwise it deals a new hand: asks the server for a result (packet 20) and
        /// takes the bet off the money.
        /// </summary>
        public void OnBtnPlayClick()
        {
            if (m_bPlaying && !m_bRevealDone)
                return;
            m_MessageShower.toStateOpeningCard();
            if (m_bRevealDone)
            {
                m_bRevealDone = false;
                m_NormalMachina.stopSense(false);
                List<int> keep = m_NormalMachina.getReserveMap();
                byte[] draw = new byte[] { 21, 0, 0, 0, 0, 0 };
                for (int i = 0; i < 5; i++)
                    draw[i + 1] = (byte)keep[i];
                GameNetworkMgr.Current.Send(draw);
                return;
            }
            m_bPlaying = true;
            m_NormalMachina.reset();
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] != 20 && data[0] != 21)
                return;
            m_bDraw = data[0] == 21;
            RecvResult(data);
            m_NormalMachina.slowReveal(m_aryResultCards[0], m_aryResultCards[1], m_aryResultCards[2], m_aryResultCards[3], m_aryResultCards[4], m_iWinKind);
        }

        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_aryResultCards = new List<int>();
            for (int i = 0; i < 5; i++)
                m_aryResultCards.Add(bt.readUnsignedByte());
            m_iWinKind = bt.readUnsignedByte();
        }

        public override void backToSelector()
        {
            m_NormalMachina.stopLight();
            m_NormalMachina.reset();
        }
    }
}

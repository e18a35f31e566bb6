/*
 * Runs a scratch-card play page. Opening the page builds one card object for each purchased card.
 * Each card gets a brush that paints into its own render texture, which that card's material uses
 * as a mask, and a brush camera is pointed at whichever card is on show. An exchange click reveals
 * the results, sums the winnings, sorts the win by its ratio to the total cost, and starts a
 * frame-counted state machine in Update that shows the score frame, runs the score, or plays the
 * big-win show. Update also moves the scratch powder with the cursor and turns the cursor collider
 * on only inside the card area. Init must run before ScratchPageOpen, and Reset tears everything
 * down before the next purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Elmetra
{
    /// <summary>
    /// Every timing threshold below counts Update calls (frames), not seconds, so the real
    /// durations depend on the frame rate.
    /// </summary>
    public class ScratchPage : MonoBehaviour
    {
        //現在模式
        public enum eScratchPageState
        {
            /// <summary>
            /// Idle does nothing each frame. ScoreFrame waits and then starts the score-frame
            /// tween. RunScore counts up the winnings. WaitYouWinAni delays the big-win show, and
            /// YouWinAni drives its fade-out and the music restore.
            /// </summary>
            Idle, ScoreFrame, RunScore, WaitYouWinAni, YouWinAni
        }
        /// <summary>
        /// Changed through SetScratchPageStep, which also zeroes m_iTickTime. Reset is the
        /// exception and assigns Idle directly.
        /// </summary>
        public eScratchPageState m_eScratchPageState;
        /// <summary>
        /// Gates the whole state machine and the hoop checks in Update. Exchange sets it,
        /// TriggerHoopAni sets it when a hoop is pending, and Reset clears it, so nothing ticks
        /// before the first exchange.
        /// </summary>
        bool m_bScratchPageAni = false;

		public Camera m_currentCamera;
        /// <summary>
        /// Index 0 serves Normal-size cards and index 1 serves Big-size cards. Every size check in
        /// this class uses that mapping.
        /// </summary>
        public Camera[] m_brushCamera;
        /// <summary>
        /// Runs parallel to m_brushCamera and is filled in Init from each camera's CameraState
        /// component. It receives the active brush and the post-render stop flag.
        /// </summary>
        private CameraState[] m_cameraState;
        public UISprite m_cursor;
        private ScratchTrigger m_scratchTrigger;
        private SphereCollider m_cursorCollider;
        public Game79Main m_game79Main;

        /// <summary>
        /// ButtonType0 holds the single-card layout and ButtonType1 holds the multi-card layout.
        /// Their CardObj children become the parents of the instantiated card prefabs.
        /// </summary>
        private GameObject m_buttonType0;
        private GameObject m_buttonType1;
        private Transform m_buttonType0CardObj;
        private Transform m_buttonType1CardObj;

        /// <summary>
        /// Each button routes to OnBtnClick. The End and Buy buttons under the Win and NoWin panels
        /// share GameObject names, so each pair gets the same handling.
        /// </summary>
        private UIButton m_btnExchange;
        private UIButton m_btnAllExchange;
        private UIButton m_btnEnd1;
        private UIButton m_btnEnd2;
        private UIButton m_btnBuy1;
        private UIButton m_btnBuy2;
        private UIButton m_btnInfo;
        private UIButton m_btnInfoClose;

        GameObject m_receive;
        public SelectScratchCard m_selectScratchCard;
        GameObject m_win;
        GameObject m_noWin;
        public RunScoreManager m_score;

        GameObject m_infoPage;
        /// <summary>
        /// Has one instance for each prompt prefab index. It is later indexed by card type number,
        /// so it needs an entry for every type that can be bought.
        /// </summary>
        List<GameObject> m_infoDataTxt = new List<GameObject>();
        Transform m_infoData;
        UISprite cardNameText;

        /// <summary>
        /// m_brushes and m_cardTriggerMgr run parallel, and entry i of each belongs to card i. Both
        /// lists are cleared at the start of ScratchPageOpen.
        /// </summary>
        List<Brush> m_brushes = new List<Brush>();
        List<CardTriggerMgr> m_cardTriggerMgr = new List<CardTriggerMgr>();

        public GameObject[] m_PromptAniPfb;
        /// <summary>
        /// Holds the index of the first card with the highest prize, chosen in Exchange. The value
        /// -1 means none has been chosen yet, and Reset restores it.
        /// </summary>
        int m_iBigPrizeIndex = -1;
		public GameObject[] m_InfoPfb;

		/// <summary>
		/// Set by CheckBigWinType to BigWin or SuperWin for a large win. Reset puts it back to
		/// None.
		/// </summary>
		[HideInInspector]
		public Public.BigWinType m_eBigWinType;
        /// <summary>
        /// Set by CheckBigWinType when the win ratio is 10 or more. Exchange clears it after
        /// reading it and takes the WaitYouWinAni path instead of ScoreFrame.
        /// </summary>
        private bool m_bBigWinEffect = false;
        /// <summary>
        /// Read through CheckScratchTrigger. It is false while the info page is open and after an
        /// exchange, and Reset sets it back to true.
        /// </summary>
        bool m_bScratchTrigger = true;
        /// <summary>
        /// Sets how many frames YouWinAni waits before fading out the big-win show. CheckBigWinType
        /// sets it to 60 for BigWin or 120 for SuperWin.
        /// </summary>
        int m_iWaitTime = 90;

        public BigWinShowMgr m_BigWinShowMgr;
        /// <summary>
        /// Filled in card order by AddCard and cleared only by Reset. Exchange sums GetMoney over
        /// it, so stale entries would inflate the total.
        /// </summary>
        public List<BaseCardObj> m_allCardObj = new List<BaseCardObj>();
        //小中獎框光暈
        public Animation m_smallFrameAni;
        //大中獎框光暈
        public Animation m_bigFrameAni;

        /// <summary>
        /// Keeps the running HoopAniPlay coroutine so that SetHoopAni and Reset can stop it before
        /// another one starts.
        /// </summary>
        Coroutine m_hoopAniCoroutine = null;
		List<TweenAlpha> m_promptAni = new List<TweenAlpha>();
		/// <summary>
		/// Holds one mask texture per card, created in ScratchPageOpen. Reset releases and clears
		/// it, so card index n always matches texture index n.
		/// </summary>
		public List<RenderTexture> m_renderTexture = new List<RenderTexture>();

		/// <summary>
		/// Set true once results are revealed and exposed through GetIsSelectCardHoopAni.
		/// </summary>
		bool m_bSelectCardHoopAni = false;
		/// <summary>
		/// m_bHoopAni marks a hoop animation as pending for m_iCurrentHoopAniIndex. Update clears
		/// it when it starts the coroutine, which keeps the coroutine from restarting every frame.
		/// </summary>
		bool m_bHoopAni = false;
		/// <summary>
		/// Set once RunScore first completes, so re-entering RunScore later skips starting the
		/// score counter again.
		/// </summary>
		bool m_bFirstHoopAniFinished = false;
        /// <summary>
        /// When set, Update counts 30 frames in m_iWaitStartHoopAniTickTime and then calls
        /// TriggerHoopAni.
        /// </summary>
        bool m_bWaitStartTriggerHoopAni = false;
		bool m_bTriggerHoopAni = false;
		/// <summary>
		/// m_iTickTime counts frames spent in the current state. m_iScoreFrameWaitTime is the
		/// ScoreFrame delay: 45 frames when there is a win and 15 when there is none.
		/// </summary>
		int m_iTickTime = 0;
		int m_iScoreFrameWaitTime = 0;
		int m_iWaitStartHoopAniTickTime = 0;

		public Animator m_FingerAni;

		public TweenScale m_scoreFrameAni;
		public TweenPosition m_bigWinScoreFrameAmi;

		public Material[] m_material;
		public ParticleSystem m_scratchPowder;

		/// <summary>
		/// Taken once in Init and passed to each brush.
		/// </summary>
		ParticleSystem.EmissionModule m_scratchPowderEmission;
		Vector3 m_scratchPowderVec3 = Vector3.zero;

		/// <summary>
		/// Sub-step inside RunScore. At 0 it waits 10 frames and then starts the counter. At 1 it
		/// waits for the counter to finish and then 46 more frames.
		/// </summary>
		int m_iScoreFrameAniStep = 0;
		/// <summary>
		/// Exchange adds to this without zeroing it first, so the value is correct only because
		/// Reset zeroes it between purchases.
		/// </summary>
		int m_iTotalScore = 0;
		/// <summary>
		/// Set in WaitYouWinAni as total score divided by the whole purchase cost. YouWinAni reads
		/// it to decide when to bring the background music back.
		/// </summary>
		int winRate = 0;

		/// <summary>
		/// Local positions the two score frames return to before they are shown again.
		/// </summary>
		Vector3 m_bigWinScoreFrameStartPos = new Vector3(0, -480, 0);
		Vector3 m_generalScoreFrameStartPos = new Vector3(0, -300, 0);

		public Texture blackTexture;

		/// <summary>
		/// Reference resolution and camera size used by ScratchPageOpen to scale the brush cameras'
		/// orthographic size to the screen's aspect ratio.
		/// </summary>
		private float baseWidth = 1280.0f;
		private float baseHeigh = 720.0f;
		private float baseOrthographicSize = 0.71f;
		private float newOrthographicSize;

		private static int m_iBigWinRata;
        private static int m_iSuperWinRata;

        /// <summary>
        /// Guards the stop branch of PromptAniIsPlay so the prompt is only wound down once.
        /// </summary>
        private bool m_bPromptAniPlay = true;
        /// <summary>
        /// The card whose hoop animation runs next. SetHoopAni captures it from the card selector's
        /// current index.
        /// </summary>
        int m_iCurrentHoopAniIndex = 0;

        /// <summary>
        /// Indexed by the card type number from Game79Main, so there must be one prefab for every
        /// purchasable type.
        /// </summary>
        public List<GameObject> m_scratchCardPrefab = new List<GameObject>();

        /// <summary>
        /// Resolves children by fixed names. If any of them is renamed, Find returns null and the
        /// following member access throws.
        /// </summary>
        public void Init()
        {
            m_receive = transform.Find("Receive").gameObject;
            m_win = m_scoreFrameAni.transform.Find("Win").gameObject;
            m_noWin = m_scoreFrameAni.transform.Find("NoWin").gameObject;
            m_infoPage = transform.Find("InfoPage").gameObject;
            m_infoData = m_infoPage.transform.Find("InfoData");

            m_btnEnd1 = m_win.transform.Find("btnEnd").GetComponent<UIButton>();
            m_btnEnd2 = m_noWin.transform.Find("btnEnd").GetComponent<UIButton>();
            m_btnInfo = transform.Find("btnInfo").GetComponent<UIButton>();
            m_btnInfoClose = m_infoPage.transform.Find("btnInfoClose").GetComponent<UIButton>();
            cardNameText = m_infoPage.transform.Find("cardNameText").GetComponent<UISprite>();
            m_btnBuy1 = m_win.transform.Find("btnBuy").GetComponent<UIButton>();
            m_btnBuy2 = m_noWin.transform.Find("btnBuy").GetComponent<UIButton>();

            m_scratchTrigger = m_cursor.GetComponent<ScratchTrigger>();

            m_cursorCollider = m_cursor.GetComponent<SphereCollider>();
            m_buttonType0 = transform.Find("ButtonType0").gameObject;
            m_buttonType1 = transform.Find("ButtonType1").gameObject;

            m_buttonType0CardObj = m_buttonType0.gameObject.transform.Find("CardObj");
            m_buttonType1CardObj = m_buttonType1.gameObject.transform.Find("CardObj");

            m_btnExchange = m_buttonType0.transform.Find("btnExchange").GetComponent<UIButton>();
            m_btnAllExchange = m_buttonType1.transform.Find("btnAllExchange").GetComponent<UIButton>();

            // One handler serves every button. OnBtnClick switches on the clicked GameObject's
            // name, so these names must match its case labels.
            UIEventListener.Get(m_btnExchange.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnAllExchange.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnEnd1.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnEnd2.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnInfo.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnInfoClose.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnBuy1.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnBuy2.gameObject).onClick = OnBtnClick;

            // End and Buy stay disabled until the results have played out. SetEndButtonIsEnabled
            // and the ScoreFrame state enable them later.
            m_btnEnd1.isEnabled = false;
            m_btnEnd2.isEnabled = false;
            m_btnBuy1.isEnabled = false;
            m_btnBuy2.isEnabled = false;

            m_selectScratchCard.Init();
            m_promptAni.Clear();

            // The loop walks m_PromptAniPfb but also indexes m_InfoPfb[i], so m_InfoPfb needs at
            // least as many entries. Both resulting lists are later indexed by card type number.
            for (int i = 0; i < m_PromptAniPfb.Length; i++)
            {
                GameObject PromptAni = NGUITools.AddChild(transform.Find("PromptAni").gameObject, m_PromptAniPfb[i]);
                PromptAni.transform.localPosition = m_PromptAniPfb[i].transform.localPosition;
                PromptAni.transform.localScale = m_PromptAniPfb[i].transform.localScale;
                m_promptAni.Add(PromptAni.GetComponent<TweenAlpha>());
                // Each instance starts hidden. PromptAniIsPlay and the info button later show only
                // the one for the current card type.
                PromptAni.SetActive(false);

                GameObject InfoData = NGUITools.AddChild(m_infoData.gameObject, m_InfoPfb[i]);
                InfoData.transform.localPosition = m_InfoPfb[i].transform.localPosition;
                InfoData.transform.localScale = m_InfoPfb[i].transform.localScale;
                m_infoDataTxt.Add(InfoData);
                InfoData.SetActive(false);
            }

            // Both brush cameras start disabled. ScratchPageOpen turns on only the one that
            // matches the bought card size.
            m_cameraState = new CameraState[m_brushCamera.Length];
            for(int i =0;i < m_brushCamera.Length; i++)
            {
                m_cameraState[i] = m_brushCamera[i].GetComponent<CameraState>();
                m_brushCamera[i].enabled = false;
                m_brushCamera[i].gameObject.SetActive(false);
            }

            m_score.Init();
            m_scratchPowderEmission = m_scratchPowder.emission;
        }

        /// <summary>
        /// Builds the page for one purchase, with one card per entry in allCardGameData.
        /// GetBuyCardCount decides whether the single or multi layout is used and how many cards
        /// are made.
        /// </summary>
        public void ScratchPageOpen(List<SingleCardGameData> allCardGameData)
        {
            // Both scales start at 1, so a zero screen dimension leaves the camera at its base
            // size. The scales compare the screen's long-to-short ratio with the 1280x720
            // reference.
            float screenWidthScale = 1;
            float screenHeightScale = 1;
            if (Screen.width != 0)
            {
                if (Screen.height != 0)
                {
                    if (Screen.width > Screen.height)
                    {
                        screenWidthScale = baseWidth / baseHeigh;
                        screenHeightScale = (float)Screen.width / (float)Screen.height;
                    }
                    else
                    {
                        screenWidthScale = baseHeigh / baseWidth;
                        screenHeightScale = (float)Screen.height / (float)Screen.width;
                    }
                }
            }
            // Worked examples: at 1920x1080 both scales are about 1.778, so the factor is 1 and
            // the size stays 0.71. At 1024x768 the factor is 1.333/1.778 = 0.75, giving 0.5325.
            // Any screen ratio above 1.8 keeps 0.71.
            m_brushCamera[0].orthographicSize = baseOrthographicSize * (screenHeightScale > 1.8f ? 1 : screenHeightScale / screenWidthScale);
            m_brushCamera[1].orthographicSize = baseOrthographicSize * (screenHeightScale > 1.8f ? 1 : screenHeightScale / screenWidthScale);

            // Adds one texture per card, 680x510 for Normal and 900x510 for Big. Indexing with n
            // right after Add depends on the list starting empty (Reset clears it) and on the size
            // being one of those two.
            for (int n = 0; n < allCardGameData.Count; n++)
            {
				if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
				{
					m_renderTexture.Add(new RenderTexture(680, 510, 24));
				}
				else if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
				{
					m_renderTexture.Add(new RenderTexture(900, 510, 24));
				}

				m_renderTexture[n].Create();
                // Fills the new mask with blackTexture and binds it as _MaskTex on material n, so
                // m_material needs an entry for every card.
                Graphics.Blit(blackTexture, m_renderTexture[n]);
                m_material[n].SetTexture("_MaskTex", m_renderTexture[n]);
            }

			// Only the camera for the bought size is switched on. Depth-only clearing keeps
			// earlier colour in the target texture, so brush strokes build up in the mask across
			// frames.
			if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
			{
				m_brushCamera[0].clearFlags = CameraClearFlags.Depth;

                m_brushCamera[0].enabled = true;
                m_brushCamera[0].gameObject.SetActive(true);
            }
            else if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
            {
				m_brushCamera[1].clearFlags = CameraClearFlags.Depth;

                m_brushCamera[1].enabled = true;
                m_brushCamera[1].gameObject.SetActive(true);
            }

            gameObject.SetActive(true);
			
			SetEndButtonIsEnabled(false);

			// A festival entry whose client type matches the bought card switches the background
			// music. Without a match, the current music is only turned down to 0.3.
			int festivalIdex = m_game79Main.m_FestivalData.FindIndex(a => a.m_iClientTypeNum.Equals(m_game79Main.GetBuyCardTypeNum()));
			if (festivalIdex >= 0)//有符合特別音樂
			{ 
				m_game79Main.ChangeBackMusic(festivalIdex);
			}
			else//無符合特別音樂
			{ 
				m_game79Main.SetMusicVolume(0.3f);
			}

			m_brushes.Clear();
			m_cardTriggerMgr.Clear();

			m_btnInfo.gameObject.SetActive(true);
			m_btnExchange.gameObject.SetActive(true);

			// Single-card path. The card sits under ButtonType0, uses material 0, and is bound to
			// the camera at once.
			if (m_game79Main.GetBuyCardCount() == 1)
			{
				m_buttonType0.SetActive(true);
				m_buttonType1.SetActive(false);

                GameObject card = Instantiate(m_scratchCardPrefab[m_game79Main.GetBuyCardTypeNum()]);
				card.transform.parent = m_buttonType0CardObj;
				card.transform.localPosition = Vector3.zero;
                card.transform.localScale = Vector3.one;
                card.SetActive(true);
                // The brush sits at ScratchArea/Scratch, two levels below the card root. Reset
                // relies on that depth to destroy the whole card through the brush.
                Brush brush = card.transform.Find("ScratchArea/Scratch").GetComponent<Brush>();

				brush.Init(m_currentCamera, m_material[0], this, m_scratchPowderEmission);

				SetCardCamera(brush, 0);
				m_brushes.Add(brush);

				CardTriggerMgr cardTriggerMgr = card.transform.Find("Triggers").GetComponent<CardTriggerMgr>();
				cardTriggerMgr.Init(this);
				m_cardTriggerMgr.Add(cardTriggerMgr);

				AddCard(allCardGameData[0], card, 0);
            }
            else
            {
                // Multi-card path. Only card 0 starts visible. Card i uses material i, and the
                // card selector's tabs switch cards later through SetShowScratchCard.
                m_buttonType0.SetActive(false);
                m_buttonType1.SetActive(true);

                m_selectScratchCard.ResetButtonState();

                for (int i = 0; i < m_game79Main.GetBuyCardCount(); i++)
                {
                    GameObject card = Instantiate(m_scratchCardPrefab[m_game79Main.GetBuyCardTypeNum()]);
                    card.transform.parent = m_buttonType1CardObj;
                    card.transform.localPosition = Vector3.zero;
                    card.transform.localScale = Vector3.one;

                    if (i == 0)
                    {
                        card.SetActive(true);
                    }
                    else
                    {
                        card.SetActive(false);
                    }
                    
                    Brush brush = card.transform.Find("ScratchArea/Scratch").GetComponent<Brush>();

                    brush.Init(m_currentCamera, m_material[i], this, m_scratchPowderEmission);

                    m_brushes.Add(brush);

                    AddCard(allCardGameData[i], card, i);

                    CardTriggerMgr cardTriggerMgr = card.transform.Find("Triggers").GetComponent<CardTriggerMgr>();
                    cardTriggerMgr.Init(this);
                    m_cardTriggerMgr.Add(cardTriggerMgr);
                }

                // Only card 0 is bound to the camera here. The other cards are bound when
                // SetShowScratchCard shows them.
                SetCardCamera(m_brushes[0], 0);
                m_selectScratchCard.SetTabInit(m_game79Main.GetBuyCardCount());
            }

			// Re-allows the active brush camera's post-render work, which Exchange stops when the
			// results are revealed.
			if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
			{
				m_cameraState[0].SetPostRenderStop(false);
			}
			else if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
			{
				m_cameraState[1].SetPostRenderStop(false);
			}

            // The cursor starts by scratching card 0, and the finger and tween prompts start
            // looping.
            SetScratchTriggerCard(0);
            PromptAniIsPlay(true);
        }

        /// <summary>
        /// Points the camera for the current size at card index's mask texture and hands it that
        /// card's brush. Swapping the target texture per card keeps each card's scratch marks
        /// separate.
        /// </summary>
        public void SetCardCamera(Brush brush, int index)
        {
            if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
            {
                m_brushCamera[0].targetTexture = m_renderTexture[index];
                m_cameraState[0].SetBrush(brush);
            }
            else if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
            {
                m_brushCamera[1].targetTexture = m_renderTexture[index];
                m_cameraState[1].SetBrush(brush);
            }
        }

        /// <summary>
        /// Any exception, such as an index at or past m_cardTriggerMgr.Count, is caught, logged
        /// with the purchase details, and passed to XMain.instance.onErrorPacket instead of
        /// propagating.
        /// </summary>
        public void SetScratchTriggerCard(int index)
        {
            try
            {
                m_scratchTrigger.SetTriggerCard(m_cardTriggerMgr[index]);
            }
            catch (System.Exception e)
            {
                ErrorReport.SendDebugLog("Elmetra ", "SetScratchTriggerCard error!!!!!!!", ",index:" + index + ",m_cardTriggerMgr Count:" + m_cardTriggerMgr.Count + ",CardType:" + m_game79Main.GetBuyCardTypeNum() + ",BuyCardCount:" + m_game79Main.GetBuyCardCount() + ",ServerData:" + m_game79Main.GetServerData() + "error:" + e.Message);
                XMain.instance.onErrorPacket();
            }
        }

        /// <summary>
        /// The card's game logic lives on the card's "Game" child. It is initialised with the
        /// server number Game79Main gives for this index and appended to m_allCardObj in card
        /// order.
        /// </summary>
        private void AddCard(SingleCardGameData singleCardGameData,GameObject cardObj, int index = 0)
        {
            Transform cardTF = cardObj.transform.Find("Game");
            BaseCardObj newCardObj = cardTF.GetComponent<BaseCardObj>();
            newCardObj.Init(cardObj, m_game79Main.SetCardServerNum(index), singleCardGameData);

            m_allCardObj.Add(newCardObj);
        }

        /// <summary>
        /// Runs every frame, even while the page is idle, keeping the powder emitter offset 35
        /// right and 50 down from the cursor.
        /// </summary>
        void Update ()
        {
            m_scratchPowderVec3 = m_cursor.transform.localPosition;
            m_scratchPowderVec3.x +=35;
            m_scratchPowderVec3.y -=50;
            m_scratchPowder.transform.localPosition = m_scratchPowderVec3;

            // The cursor collider works only inside the card area: plus or minus 340 by 255 for
            // Normal and plus or minus 450 by 255 for Big. Outside it the cursor fades to 0.25
            // alpha, so a cursor at x = 400 scratches a Big card but not a Normal one.
            if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
            {
				if (m_cursor.transform.localPosition.x >= -340f
					&& m_cursor.transform.localPosition.x <= 340f
					&& m_cursor.transform.localPosition.y >= -255f
					&& m_cursor.transform.localPosition.y <= 255f)
				{
					m_cursorCollider.enabled = true;
					m_cursor.alpha = 1;
				}
				else
				{
					m_cursorCollider.enabled = false;
					m_cursor.alpha = 0.25f;
				}
            }
            else if(m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
            {
                if (m_cursor.transform.localPosition.x >= -450f
                    && m_cursor.transform.localPosition.x <= 450f
                    && m_cursor.transform.localPosition.y >= -255f
                    && m_cursor.transform.localPosition.y <= 255f)
                {
                    m_cursorCollider.enabled = true;
                    m_cursor.alpha = 1;
                }
                else
                {
                    m_cursorCollider.enabled = false;
                    m_cursor.alpha = 0.25f;
                }
            }

            // The states only advance after Exchange has set m_bScratchPageAni.
            if (m_bScratchPageAni)
            {
                switch (m_eScratchPageState)
                {
                    case eScratchPageState.Idle:
                        break;
                    // At m_iScoreFrameWaitTime (45 frames when winning, 15 when not) the
                    // score-frame tween starts. With no win, the NoWin End button is enabled, and
                    // Buy is enabled only if the player can afford another card. The sound follows
                    // 5 frames later. ScoreFrame then holds until ScoreFrameAniFinished is called.
                    case eScratchPageState.ScoreFrame:
                        {
                            m_iTickTime++;
                            if (m_iTickTime == m_iScoreFrameWaitTime)
                            {
                                if (m_iTotalScore == 0)
                                {
                                    m_btnEnd2.isEnabled = true;
                                    if (m_game79Main.GetPlayerMoney() >= m_game79Main.GetCurrentBuyCardCost())
                                    {
                                        m_btnBuy2.isEnabled = true;
                                    }
                                    else
                                    {
                                        m_btnBuy2.isEnabled = false;
                                    }
                                }
                                m_scoreFrameAni.enabled = true;
                            }
                            else if (m_iTickTime == (m_iScoreFrameWaitTime + 5))
                            {
                                SoundManager.GetInstance.PlayOnce(9);       // 分數框出現音樂
                            }
                            break;
                        }
                    // Step 0 waits 10 frames and starts the counter only for a win that has not
                    // run yet. Step 1 waits until m_score reports the count is finished, then 46
                    // more frames, then enables the End buttons and drops to Idle.
                    case eScratchPageState.RunScore:
                        {
                            if (m_iScoreFrameAniStep == 0)
                            {
                                m_iTickTime++;
                                if (m_iTickTime == 10)
                                {
                                    if (!m_bFirstHoopAniFinished && m_iTotalScore > 0)
                                    {
                                        m_score.SetScore(m_iTotalScore);
                                        m_score.StartShow(true);
                                    }

                                    m_iTickTime = 0;
                                    m_iScoreFrameAniStep = 1;
                                }
                            }
                            else if (m_iScoreFrameAniStep == 1)
                            {
                                if (m_score.IsRunOver_Add())
                                {
                                    m_iTickTime++;
                                    if (m_iTickTime == 46)
                                    {
                                        // Compares the total with the cost of one card, using
                                        // integer division. With a card cost of 100, a total of
                                        // 450 gives 4 and plays sound 10, while 500 gives 5 and
                                        // plays sound 11.
                                        if (m_iTotalScore / m_game79Main.GetCurrentBuyCardCost() < 5)
                                        {
                                            SoundManager.GetInstance.PlayOnce(10);      // 跑分結束樂
                                        }
                                        else
                                        {
                                            SoundManager.GetInstance.PlayOnce(11);      // 獲獎樂
                                        }

                                        m_bFirstHoopAniFinished = true;
                                        SetEndButtonIsEnabled(true);
                                        SetScratchPageStep(eScratchPageState.Idle);
                                    }
                                }
                            }

                            break;
                        }
                    // After 105 frames the music is muted and the big-win show starts. Example: at
                    // a cost of 100 and 3 cards, a total of 3600 gives a winRate of 12. FadeIn
                    // calls BigWinRunScoreFinished when its count is done.
                    case eScratchPageState.WaitYouWinAni:
                        {
                            m_iTickTime++;
                            if (m_iTickTime == 105)
                            {
                                m_game79Main.SetMusicVolume(0);     //關音樂

                                winRate = m_iTotalScore / (m_game79Main.GetCurrentBuyCardCost() * m_game79Main.GetBuyCardCount());
                                m_BigWinShowMgr.CheckWinShowBGM(winRate);   //播大中獎BGM
                                m_BigWinShowMgr.FadeIn(winRate, 5, m_iTotalScore, m_game79Main.GetCurrentBuyCardCost() * m_game79Main.GetBuyCardCount(), new SpriteNumber.m_delegate(BigWinRunScoreFinished));
                            }
                            break;
                        }
                    // Offsets count from m_iWaitTime. For BigWin (60) the fade-out starts at frame
                    // 60, the music returns at 102, and the page finishes at 120. SuperWin (120)
                    // restores music earlier, at 150.
                    case eScratchPageState.YouWinAni:
                        {
                            m_iTickTime++;
                            if (m_iTickTime == m_iWaitTime)
                            {
                                m_BigWinShowMgr.FadeOut();
                            }
                            else if (m_iTickTime == m_iWaitTime + 30)   //大中獎Outro動畫播到三分之一
                            {
                                if (winRate >= 100) //超級大獎
                                {
                                    //開音樂等背景音樂
                                    int festivalIdex = m_game79Main.m_FestivalData.FindIndex(a => a.m_iClientTypeNum.Equals(m_game79Main.GetBuyCardTypeNum()));
                                    if (festivalIdex >= 0)//有符合特別音樂
                                    {
                                        m_game79Main.SetMusicVolume(1f);
                                    }
                                    else//無符合特別音樂
                                    {
                                        m_game79Main.SetMusicVolume(0.3f);
                                    }
                                }
                            }
                            else if (m_iTickTime == m_iWaitTime + 42)   //大中獎Outro動畫播到最後
                            {
                                if (winRate >= 10 && winRate < 100)  //大獎
                                {
                                    //開音樂等背景音樂
                                    int festivalIdex = m_game79Main.m_FestivalData.FindIndex(a => a.m_iClientTypeNum.Equals(m_game79Main.GetBuyCardTypeNum()));
                                    if (festivalIdex >= 0)//有符合特別音樂
                                    {
                                        m_game79Main.SetMusicVolume(1f);
                                    }
                                    else//無符合特別音樂
                                    {
                                        m_game79Main.SetMusicVolume(0.3f);
                                    }
                                }
                            }
                            else if (m_iTickTime == (m_iWaitTime + 60))
                            {
                                BigWinFinished();
                                BigWinScoreFrameAniIsPlay(true);
                            }

                            break;
                        }
                }

                // Hoop animations are delayed 30 frames after WaitTriggerHoopAni is called.
                // Because this sits inside the m_bScratchPageAni check, the delay only runs while
                // the state machine is active.
                if (m_bWaitStartTriggerHoopAni)
                {
                    m_iWaitStartHoopAniTickTime++;
                    if (m_iWaitStartHoopAniTickTime == 30)
                    {
                        TriggerHoopAni();

                        m_bWaitStartTriggerHoopAni = false;
                    }
                }

				// Both a trigger and a pending hoop are needed. Clearing m_bHoopAni starts the
				// coroutine once, while m_bTriggerHoopAni stays set until Reset.
				if (m_bTriggerHoopAni && m_bHoopAni)
				{
					m_hoopAniCoroutine = StartCoroutine(HoopAniPlay());

					m_bHoopAni = false;
				}
			}
        }

        /// <summary>
        /// Passed to the big-win show as its score-finished callback and moves the page into
        /// YouWinAni.
        /// </summary>
        public void BigWinRunScoreFinished()
        {
            SetScratchPageStep(eScratchPageState.YouWinAni);
        }

        /// <summary>
        /// Outside the test server it sends getCard79 with a one-byte payload and checks event
        /// status. It then enables the End buttons and returns to Idle.
        /// </summary>
        public void BigWinFinished()
        {
            m_BigWinShowMgr.StopCoinSound();

            if (!m_game79Main.m_bTestServer)
            {
                m_game79Main.m_Network.getCard79(new byte[] { 23 });
				MissionAchieveNetwork.CheckEventStatus();
			}

            SetEndButtonIsEnabled(true);
            SetScratchPageStep(eScratchPageState.Idle);
        }

        /// <summary>
        /// The frame is shown by restoring scale one and its start position before playing the
        /// tween, and hidden by scaling it to zero.
        /// </summary>
        void BigWinScoreFrameAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                m_score.SetScoreTxt(m_iTotalScore);
                m_bigWinScoreFrameAmi.gameObject.transform.localScale = Vector3.one;
                m_bigWinScoreFrameAmi.gameObject.transform.localPosition = m_bigWinScoreFrameStartPos;
                m_bigWinScoreFrameAmi.enabled = true;
            }
            else
            {
                m_bigWinScoreFrameAmi.gameObject.transform.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Zeroing m_iTickTime makes every state's frame thresholds count from the moment the state
        /// is entered. RunScore also restarts its sub-step at 0.
        /// </summary>
        public void SetScratchPageStep(eScratchPageState step)
        {
            m_eScratchPageState = step;
            m_iTickTime = 0;
            switch (step)
            {
                case eScratchPageState.RunScore:
                    {
                        m_iScoreFrameAniStep = 0;
                        break;
                    }
                case eScratchPageState.YouWinAni:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Dispatches on the clicked object's name. The two btnEnd objects and the two btnBuy
        /// objects each share one case.
        /// </summary>
        void OnBtnClick(GameObject button)
        {
            switch (button.name)
            {
                case "btnExchange":
                    {
                        SoundManager.GetInstance.PlayOnce(2);         // 電擊清掃音樂
                        // Exchange sums and reveals every card in m_allCardObj, but this case only
                        // runs the reveal on brush 0, which suits the single-card layout it
                        // belongs to.
                        Exchange();
                        m_btnExchange.gameObject.SetActive(false);
                        m_btnInfo.gameObject.SetActive(false);

                        m_brushes[0].Exchange();
                        // Detaches and colour-clears the brush cameras so nothing more is drawn
                        // into the card masks after the reveal.
                        RenderTextureReset();
                        
                        break;
                    }
                case "btnAllExchange":
                    {
                        SoundManager.GetInstance.PlayOnce(2);         // 電擊清掃音樂
                        Exchange();
                        for (int i = 0; i < m_brushes.Count; i++)
                            m_brushes[i].Exchange();

                        m_btnAllExchange.gameObject.SetActive(false);
                        m_btnInfo.gameObject.SetActive(false);
                        m_selectScratchCard.BottomButtonIsActive(false);
                        RenderTextureReset();
                        
                        break;
                    }
                case "btnInfo":
                    {
                        // The card-name sprite and the info entry are both chosen by card type
                        // number. Scratching is switched off while the page is open.
                        cardNameText.spriteName = "cardName" + m_game79Main.GetBuyCardTypeNum().ToString();
                        SoundManager.GetInstance.PlayOnce(2);         // 電擊清掃音樂
                        SetScratchTrigger(false);
                        m_infoDataTxt[m_game79Main.GetBuyCardTypeNum()].SetActive(true);
						m_infoPage.gameObject.SetActive(true);
                        break;
                    }
                case "btnInfoClose":
                    {
                        SoundManager.GetInstance.PlayOnce(3);         // 確定按鈕音效
                        SetScratchTrigger(true);
                        for(int i = 0;i < m_infoDataTxt.Count; i++)
                        {
                            m_infoDataTxt[m_game79Main.GetBuyCardTypeNum()].SetActive(false);
                        }
                        m_infoPage.gameObject.SetActive(false);
                        break;
                    }
                // Hides the page, gives the back control back, and outside the test server sends
                // getCard79 with a one-byte payload before a full Reset without rebuying.
                case "btnEnd":  //離開
                    {
                        SoundManager.GetInstance.PlayOnce(3);         // 確定按鈕音效
                        gameObject.SetActive(false);
                        m_game79Main.SetBackEnabled(true);
                        if (!m_game79Main.m_bTestServer)
                        {
                            m_game79Main.m_Network.getCard79(new byte[] { 21 });
                        }

                        Reset(false);
                        break;
                    }
                case "btnBuy":  //再買一次
                    {
                        SoundManager.GetInstance.PlayOnce(12);         // 確定按鈕音效
                        // Reset(true) clears the page and immediately starts another purchase
                        // through the buy page.
                        Reset(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reveals the results. It stops post-render scratching, locks the cursor, closes card
        /// sounds and prompts, totals the money, classifies the win, picks the top card, and starts
        /// the state machine on either the big-win path or the score-frame path.
        /// </summary>
        public void Exchange()
        {
			if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Normal)
			{
				m_cameraState[0].SetPostRenderStop(true);
			}
			else if (m_game79Main.GetBuyCardSize() == Game79Main.eCardSize.Big)
			{
				m_cameraState[1].SetPostRenderStop(true);
			}

			SetScratchTrigger(false);

            for (int i = 0; i < m_allCardObj.Count; i++)
            {
                m_allCardObj[i].SoundTriggerClose();
            }

			PromptAniForcedClose();
            m_selectScratchCard.SetCardUse(true);
            SetCardMoney();
            m_receive.gameObject.SetActive(true);

            List<int> getMoneyArray = new List<int>();
            for (int i = 0; i < m_allCardObj.Count; i++)
            {
                m_allCardObj[i].ClickFrameAniIsPlay();
                // The money sum feeds CheckBigWinType and every later state. Cards with zero money
                // show their no-prize text.
                m_iTotalScore += m_allCardObj[i].GetMoney();
                getMoneyArray.Add(m_allCardObj[i].GetMoney());

                if (m_allCardObj[i].GetMoney() == 0)
                {
                    m_allCardObj[i].NoPrizeTxtShow();
                }
            }

            CheckBigWinType(m_iTotalScore);

            // Sorting ascending puts the largest prize last. A single-entry list is already in
            // order.
            if (m_allCardObj.Count > 1)
            {
                getMoneyArray.Sort();
            }
            
            // Takes the first card whose money equals the maximum. With moneys 0, 500, 500 the
            // index is 1. With all zero it is 0, since card 0 matches the zero maximum.
            for (int i = 0; i < m_allCardObj.Count;i++)
            {
                if (m_iBigPrizeIndex == -1)
                {
					if (m_allCardObj[i].GetMoney() == getMoneyArray[getMoneyArray.Count - 1])
					{
						m_iBigPrizeIndex = i;
					}
                }
            }
					
			m_bSelectCardHoopAni = true;

			// Any win turns on the matching festival effect, if one exists. Reset turns every
			// festival effect off again.
			if (m_iTotalScore >0)
			{
				int festivalIdex = m_game79Main.m_FestivalData.FindIndex(a => a.m_iClientTypeNum.Equals(m_game79Main.GetBuyCardTypeNum()));
				if (festivalIdex >= 0)//有符合特別得獎時鈕扣啪換(Tinkle image, tinkle effect)
				{
					if (m_game79Main.m_FestivalData[festivalIdex].m_Effect != null)
					{
						m_game79Main.m_FestivalData[festivalIdex].m_Effect.SetActive(true);
					}
				}
			}

            m_bScratchPageAni = true;

            // For several cards, the top card is selected in the card selector. For a single card
            // with money whose number picture is not yet shown, a hoop animation is queued.
            if (m_bBigWinEffect)    //播大中獎前
            {
                m_bBigWinEffect = false;

                if (m_allCardObj.Count > 1)
                {
                    m_selectScratchCard.SelectBigWinCard(m_iBigPrizeIndex);
                }
                else if (m_allCardObj.Count == 1)
                {
                    if (GetSingleCardWinMoney(m_iBigPrizeIndex) > 0)
                    {
                        if (!GetIsShowWinMoneyNumPic(m_iBigPrizeIndex))
                        {
                            WaitTriggerHoopAni();
                            SetHoopAni(true);
                        }
                    }
                }

                SetScratchPageStep(eScratchPageState.WaitYouWinAni);
            }
            else
            {
                if (m_iTotalScore > 0)
                {
                    if (m_allCardObj.Count > 1)
                    {
                        m_selectScratchCard.SelectBigWinCard(m_iBigPrizeIndex);
                    }
                    else if (m_allCardObj.Count == 1)
                    {
                        if (GetSingleCardWinMoney(m_iBigPrizeIndex) > 0)
                        {
                            if (!GetIsShowWinMoneyNumPic(m_iBigPrizeIndex))
                            {
                                WaitTriggerHoopAni();
                                SetHoopAni(true);
                            }
                        }
                    }

                    // A win waits 45 frames before the score frame so the hoop or selection can
                    // play first, while a loss waits 15.
                    m_iScoreFrameWaitTime = 45;
                }
                else
                {
                    m_iScoreFrameWaitTime = 15;
                }

                SetScratchPageStep(eScratchPageState.ScoreFrame);
            }
        }

        void SetCardMoney()
        {
            for(int i = 0; i < m_allCardObj.Count; i++)
            {
                m_allCardObj[i].SetMoney();
            }
        }

        //遊戲
        public int GetBuyScratchCardCount()
        {
            return m_brushes.Count;
        }

        /// <summary>
        /// When isShow is true the camera is bound to this card unless isWait is set. The card
        /// root, the parent of its Triggers object, is then shown or hidden, with errors logged the
        /// same way as in SetScratchTriggerCard.
        /// </summary>
        public void SetShowScratchCard(int index, bool isShow, bool isWait = false)
        {
            if (isShow)
            {
                if (!isWait)
                {
                    SetCardCamera(m_brushes[index], index);
                }
                
            }
            try
            {
                m_cardTriggerMgr[index].transform.parent.gameObject.SetActive(isShow);
            }
            catch (System.Exception e)
            {
                ErrorReport.SendDebugLog("Elmetra ", "SetShowScratchCard error!!!!!!!", ",index:" + index + ",isShow:" + isShow + ",isWait:" + isWait + ",CardType:" + m_game79Main.GetBuyCardTypeNum() + ",BuyCardCount:" + m_game79Main.GetBuyCardCount() + ",ServerData:" + m_game79Main.GetServerData() + "error:" + e.Message);
                XMain.instance.onErrorPacket();
            }
        }

        public void SetScratchTrigger(bool isTriggerState)
        {   //設定Cursor碰撞狀態
            m_bScratchTrigger = isTriggerState;
        }

        public bool CheckScratchTrigger()
        {   
            return m_bScratchTrigger;
        }

        /// <summary>
        /// Returns a fixed 100, the same ratio at or above which CheckBigWinType chooses SuperWin.
        /// </summary>
        public int GetSuperWinRata()
        {
            return 100;
        }

        /// <summary>
        /// Playing re-activates the finger object even if it is already active, so its animation
        /// starts over, and restarts the card type's tween as a loop. Stopping switches the tween
        /// to Once so it ends after its current cycle instead of vanishing.
        /// </summary>
        public void PromptAniIsPlay(bool isPlay)
        {
            if (isPlay)
            {
                if (!m_FingerAni.gameObject.activeSelf)
                {
                    m_FingerAni.gameObject.SetActive(true);
                }
                else
                {
                    m_FingerAni.gameObject.SetActive(false);
                    m_FingerAni.gameObject.SetActive(true);
                }
                m_promptAni[m_game79Main.GetBuyCardTypeNum()].gameObject.SetActive(true);
                m_promptAni[m_game79Main.GetBuyCardTypeNum()].ResetToBeginning();
                m_promptAni[m_game79Main.GetBuyCardTypeNum()].enabled = true;
                m_promptAni[m_game79Main.GetBuyCardTypeNum()].style = UITweener.Style.Loop;
                m_bPromptAniPlay = true;
            }
            else
            {
                if (m_bPromptAniPlay)
                {
                    m_FingerAni.gameObject.SetActive(false);
                    m_promptAni[m_game79Main.GetBuyCardTypeNum()].style = UITweener.Style.Once;
                    m_bPromptAniPlay = false;
                }
            }
        }

        /// <summary>
        /// Unlike PromptAniIsPlay(false), this hides the prompt tween immediately instead of
        /// letting it finish.
        /// </summary>
        public void PromptAniForcedClose()
        {
            m_FingerAni.gameObject.SetActive(false);
            m_promptAni[m_game79Main.GetBuyCardTypeNum()].gameObject.SetActive(false);
            m_bPromptAniPlay = false;
        }

        public bool GetIsSelectCardHoopAni()
        {
            return m_bSelectCardHoopAni;
        }

        /// <summary>
        /// Arms the 30-frame delay that Update counts down before calling TriggerHoopAni.
        /// </summary>
        public void WaitTriggerHoopAni()
        {
            m_bWaitStartTriggerHoopAni = true;
            m_iWaitStartHoopAniTickTime = 0;
        }

        /// <summary>
        /// Stops any running hoop coroutine before arming a new one, so two can never run at once.
        /// The card index is captured now, so later tab changes do not affect the pending hoop.
        /// </summary>
        public void SetHoopAni(bool isHoopAni)
        {
            m_iWaitStartHoopAniTickTime = 0;
            if (m_hoopAniCoroutine != null)
            {
                StopCoroutine(m_hoopAniCoroutine);
                m_hoopAniCoroutine = null;
            }

            m_bHoopAni = isHoopAni;

            if (isHoopAni)
            {
                m_iCurrentHoopAniIndex = m_selectScratchCard.GetCurrentCardIndex();
            }
        }

        /// <summary>
        /// If a hoop is pending, this also switches the state machine on so Update gets to start
        /// the coroutine.
        /// </summary>
        public void TriggerHoopAni()
        {
            m_bTriggerHoopAni = true;
            if (m_bHoopAni)
            {
                m_bScratchPageAni = true;
            }
        }

        /// <summary>
        /// Plays each game section's frame animations in turn, 0.1 seconds apart, then waits 1
        /// second. Example: sections with 3 and 4 frame animations take 0.7 s plus 1 s. After that,
        /// a winning card gets the win frame and its money picture, and a losing card clears the
        /// frame.
        /// </summary>
        IEnumerator HoopAniPlay()
        {
            for (int gameCard = 0; gameCard < m_allCardObj[m_iCurrentHoopAniIndex].m_gameType.Count; gameCard++)
            {
                for (int gameCardState = 0; gameCardState < m_allCardObj[m_iCurrentHoopAniIndex].m_gameType[gameCard].FrameAniCount(); gameCardState++)
                {
                    if (m_allCardObj[m_iCurrentHoopAniIndex].m_gameType[gameCard].FrameAniCount() != 0)
                    {
                        m_allCardObj[m_iCurrentHoopAniIndex].m_gameType[gameCard].SingleFrameAniPlay(gameCardState);
                    }
                    yield return new WaitForSeconds(0.1f);
                }
            }

            yield return new WaitForSeconds(1.0f);

            if (m_iTotalScore > 0)
            {
                if(m_allCardObj[m_iCurrentHoopAniIndex].GetMoney() > 0)
                {
                    CheckCardIsWinAni(m_iCurrentHoopAniIndex, true);
                    m_allCardObj[m_iCurrentHoopAniIndex].SetWinMoneyNumPicIsShow(true, m_allCardObj[m_iCurrentHoopAniIndex].GetMoney());
                }
                else
                {
                    WinFrameEffect(false);
                }
            }
        }

        public void CheckCardIsWinAni(int cardIndex, bool isWait = false)
        {
            if (GetSingleCardWinMoney(cardIndex) > 0)
            {
                WinFrameEffect(true);
            }
            else
            {
                WinFrameEffect(false);
            }
        }

        public bool GetIsShowWinMoneyNumPic(int index)
        {
            return m_allCardObj[index].GetIsShowWinMoneyNumPic();
        }

        public int GetSingleCardWinMoney(int index)
        {
            return m_allCardObj[index].GetMoney();
        }

        /// <summary>
        /// The small frame goes with Normal cards and the big frame with Big cards. Playing only
        /// starts when the frame is not already playing, so repeated calls do not restart it.
        /// </summary>
        public void WinFrameEffect(bool isPlay)
        {
            Game79Main.eCardSize gameSize = m_game79Main.GetBuyCardSize();
            switch (gameSize)
            {
                case Game79Main.eCardSize.Normal:
                    {
                        if (isPlay)
                        {
                            if (!m_smallFrameAni.isPlaying)
                            {
                                m_smallFrameAni.gameObject.SetActive(true);
                                m_smallFrameAni.Play();
                            }
                        }
                        
                        if (!isPlay)
                        {
                            m_smallFrameAni.gameObject.SetActive(false);
                            m_smallFrameAni.Stop();
                        }

                        break;
                    }
                case Game79Main.eCardSize.Big:
                    {
                        if (isPlay)
                        {
                            if (!m_bigFrameAni.isPlaying)
                            {
                                m_bigFrameAni.gameObject.SetActive(true);
                                m_bigFrameAni.Play();
                            }
                        }
                        
                        if (!isPlay)
                        {
                            m_bigFrameAni.gameObject.SetActive(false);
                            m_bigFrameAni.Stop();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Integer ratio of score to the full purchase cost. Example: cost 50 and 2 cards, so a
        /// score of 1000 gives 10 (BigWin, 60 frames) and 10000 gives 100 (SuperWin, 120 frames).
        /// Ratios below 10 leave the big-win flag unset.
        /// </summary>
        public void CheckBigWinType(int score)
        {
            int winRata = score / (m_game79Main.GetCurrentBuyCardCost() * m_game79Main.GetBuyCardCount());

            // A score of zero or less shows the NoWin panel and returns before any big-win setup.
            if (score <= 0)   //沒得獎
            {
                m_win.SetActive(false);
                m_noWin.SetActive(true);
                return;
            }
            else    //有得獎
            {
                m_win.SetActive(true);
                m_noWin.SetActive(false);
            }

            if (winRata >= 10 && winRata < 100)  //大獎
            {
                SetEndButtonIsEnabled(false);
                m_eBigWinType = Public.BigWinType.BigWin;
                m_iWaitTime = 60;
                m_bBigWinEffect = true;
            }
            else if(winRata >= 100)     //超級大獎
            {
                SetEndButtonIsEnabled(false);
                m_eBigWinType = Public.BigWinType.SuperWin;
                m_iWaitTime = 120;
                m_bBigWinEffect = true;
            }
        }

        /// <summary>
        /// Moves to RunScore. A zero score plays the end sound here, because no counter will run
        /// for it.
        /// </summary>
        public void ScoreFrameAniFinished()
        {
            m_iTickTime = 0;
            SetScratchPageStep(eScratchPageState.RunScore);

            if (m_iTotalScore==0)
            {
                SoundManager.GetInstance.PlayOnce(10);                 // 跑分結束樂
            }
        }

        /// <summary>
        /// Passing false only disables the Win panel's End button. Passing true also updates money,
        /// passing the total to SetPlayerMoney on the test server or copying the final money into
        /// the lobby otherwise. It then enables Buy only when the new money covers another card.
        /// </summary>
        public void SetEndButtonIsEnabled(bool isEnabled)
        {
            m_btnEnd1.isEnabled = isEnabled;

            if (isEnabled)
            {
                if (m_game79Main.m_bTestServer)
                {
                    m_game79Main.SetPlayerMoney(m_iTotalScore);
                }
                else
                {
                    Lobby.BasicInfo.Money = m_game79Main.GetFinalPlayerMoney();
                }

                if (m_game79Main.GetPlayerMoney() >= m_game79Main.GetCurrentBuyCardCost())
                {
                    m_btnBuy1.isEnabled = true;
                }
                else
                {
                    m_btnBuy1.isEnabled = false;
                }
            }
        }

		/// <summary>
		/// Clears the active render target and detaches both brush cameras, switching them back to
		/// colour clearing. Called after a reveal and from OnDestroy.
		/// </summary>
		private void RenderTextureReset()
		{
			RenderTexture.active = null;

			for (int i = 0; i < m_brushCamera.Length; i++)
			{
				m_brushCamera[i].clearFlags = CameraClearFlags.Color;
				m_brushCamera[i].targetTexture = null;
			}
		}

        /// <summary>
        /// Tears down one purchase. It stops the hoop, clears results and flags, rewinds the tweens
        /// and buttons, destroys cards and releases textures, and resets the game data. isBuy then
        /// decides between buying again straight away and returning to the normal music with the
        /// cameras off.
        /// </summary>
        public void Reset(bool isBuy = false)
        {
            if (m_hoopAniCoroutine != null)
            {
                StopCoroutine(m_hoopAniCoroutine);
                m_hoopAniCoroutine = null;
            }

            m_allCardObj.Clear();
            m_iTotalScore = 0;
            m_eBigWinType = Public.BigWinType.None;
            m_buttonType0.SetActive(false);
            m_buttonType1.SetActive(false);
            m_bSelectCardHoopAni = false;
            m_bHoopAni = false;
            m_bFirstHoopAniFinished = false;
            m_bTriggerHoopAni = false;
            m_iCurrentHoopAniIndex = 0;

            SetScratchTrigger(true);


            m_eScratchPageState = eScratchPageState.Idle;
			m_bScratchPageAni = false;
			m_iTickTime = 0;
			m_iWaitTime = 0;
			m_iBigPrizeIndex = -1;

			m_bigWinScoreFrameAmi.enabled = false;
			m_bigWinScoreFrameAmi.ResetToBeginning();
			BigWinScoreFrameAniIsPlay(false);

			m_scoreFrameAni.enabled = false;
			m_scoreFrameAni.ResetToBeginning();
			m_scoreFrameAni.gameObject.transform.localPosition = m_generalScoreFrameStartPos;

			m_btnInfo.gameObject.SetActive(true);
			m_btnExchange.gameObject.SetActive(true);
			m_btnAllExchange.gameObject.SetActive(true);
			m_selectScratchCard.BottomButtonIsActive(true);

			m_selectScratchCard.Reset();

			m_btnEnd1.isEnabled = false;
			m_btnEnd2.isEnabled = false;
			m_btnBuy1.isEnabled = false;
			m_btnBuy2.isEnabled = false;

			// Each brush sits two levels below its card root, so parent.parent destroys the whole
			// card.
			while (m_brushes.Count > 0)
            {
                GameObject.Destroy(m_brushes[0].transform.parent.parent.gameObject);
                m_brushes.RemoveAt(0);
            }
            // Releases every mask texture. The list itself is cleared further down so the next
            // ScratchPageOpen starts indexing at 0.
            for (int i = 0; i < m_renderTexture.Count; i++)
            {
                m_renderTexture[i].Release();
            }

			for (int i = 0; i < m_game79Main.m_FestivalData.Count; i ++)
			{
				if (m_game79Main.m_FestivalData [i].m_Effect != null)
				{
					m_game79Main.m_FestivalData [i].m_Effect.SetActive (false);
				}
			}

			m_score.Reset();

			m_smallFrameAni.gameObject.SetActive(false);
			m_smallFrameAni.Stop();

			m_bigFrameAni.gameObject.SetActive(false);
			m_bigFrameAni.Stop();

			m_bBigWinEffect = false;

			m_game79Main.DataReset();
			m_game79Main.BgEffectIsActive(true);
            m_BigWinShowMgr.Reset();

            
            m_renderTexture.Clear();

            // When buying again the brush cameras stay enabled, and the exchange and info buttons
            // stay hidden until ScratchPageOpen shows them.
            if (isBuy)
            {
                m_btnExchange.gameObject.SetActive(false);
                m_btnInfo.gameObject.SetActive(false);
                m_game79Main.m_buyPage.m_buyCardMgr.SetBuyMoney(1);
                m_game79Main.m_buyPage.m_buyCardMgr.BuyCard();
            }
            else
            {
                for (int i = 0; i < m_brushCamera.Length; i++)
                {
                    m_brushCamera[i].enabled = false;
                    m_brushCamera[i].gameObject.SetActive(false);
                }

                m_game79Main.ChangeBackMusic(-1);
                m_game79Main.SetMusicVolume(1f);
            }
        }

        /// <summary>
        /// Detaches the brush cameras from their textures when the page object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            RenderTextureReset();
        }
    }
}

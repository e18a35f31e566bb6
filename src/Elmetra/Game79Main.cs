/*
 * Runs the client side of a scratch-card game scene. It loads card-type data and wires the select,
 * buy and scratch pages in Start, registers a GameNetwork service, and then handles the server's
 * byte packets in NetworkManager. A buy reply (command 20) is parsed by SetServerData into one
 * SingleCardGameData per card, and that list goes to the scratch page. Packets 21 and 111 rebuild
 * the purchase counts the select page shows, and 112 feeds the marquee. In test-server mode, Start
 * and ScratchPageOpen use hard-coded counts and cards from ServerInit and SetTestServerData in
 * place of server replies. Background music and win sounds are driven through SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using Elmetra;

namespace Elmetra{
    public class Game79Main : MonoBehaviour  {
        /// <summary>
        /// Normal is an alias of Small, so both have the value 0 and a Normal size is handled
        /// exactly like Small.
        /// </summary>
        public enum eCardSize : int{
            Small = 0,
            Big = 1,
            Normal = Small,
        }

        /// <summary>
        /// Indexes into SoundManager's clips of the effects the pages play by name.
        /// </summary>
        public enum eClipIndex
        {
            v1_ScratchLoop1 = 0,
            v1_ScratchLoop2 = 1,
            v1_DrawerOpen = 4,
            v1_NumBoardPop = 5,
        }

        /// <summary>
        /// Per-type configuration from the scene, passed to m_gameData.Init in Start together with
        /// m_CardShowSort. The GetXxx helpers below all read it through m_gameData.
        /// </summary>
        public CardTypeData[] m_CardTypeData;

        /// <summary>
        /// When true, Start seeds fixed purchase counts and money, and ScratchPageOpen builds its
        /// cards with SetTestServerData in place of server data. GetPlayerMoney also stops
        /// refreshing from the lobby.
        /// </summary>
        public bool m_bTestServer = true; //測試模式狀態改變

        public int[] m_CardShowSort;
        public GameNetwork m_Network;

        private eCardSize m_buyCardSize;

        /// <summary>
        /// Purchase counts in display order, as handed to the select page. ServerInit fills it in
        /// test mode; ChangeHistoryCardBuyCount and NewGameInitialData clear and rebuild it.
        /// </summary>
        private List<int> m_listHistoryCardBuyCount = new List<int>();
        /// <summary>
        /// One display serial per bought card, in card order. SetServerData or SetTestServerData
        /// adds to it, SetCardServerNum reads it, and DataReset clears it.
        /// </summary>
        private List<string> m_listCardServerNum = new List<string>();
        /// <summary>
        /// Cards of the current purchase as passed to the scratch page. It is appended to per
        /// purchase and emptied only by DataReset.
        /// </summary>
        public List<SingleCardGameData> m_allCardGameData = new List<SingleCardGameData>();
        /// <summary>
        /// Purchase count keyed by server card-type number, filled from packets 21 and 111.
        /// </summary>
        private Dictionary<int, int> m_historyCardBuyCount = new Dictionary<int, int>();

        public SelectCardPage m_selectCardPage;
        public BuyPage m_buyPage;
        public ScratchPage m_scratchPage;
        public GameObject m_bgEffect;
        public GameObject m_logoStarAni;
        public MarqueeAni m_marqueeAni;

        public List<FestivalData> m_FestivalData = new List<FestivalData>();

        private Game79GameData m_gameData = new Game79GameData();
        private long m_iPlayerMoney;
        /// <summary>
        /// Client card-type number chosen in BuyPageOpen. SetServerData uses it for every card in
        /// the reply, so it must be set before a buy reply arrives.
        /// </summary>
        private int m_iCurrentBuyCardTypeNum;
        private int m_iCurrentBuyCardCost;
        private int m_iBuyCardCount;
        private bool m_bScratchPlaying;

        /// <summary>
        /// Source returned by SoundManager.BGLoop for the current background loop; null once
        /// BackMusicStop has run.
        /// </summary>
        private AudioSource m_bgMusic;
        /// <summary>
        /// Clip index now looping; -1 until the first ChangeBackMusic, so that first call always
        /// starts a loop.
        /// </summary>
        private int currentMusic = -1;

        // Init server card number
        public int ChangeServerCardTypeNum(int cardTypeNum){
            // Maps a client card-type number to the number the server uses in packets; the count
            // and marquee parsers compare keys through it.
            return m_gameData.GetServerCardTypeNum(cardTypeNum);
        }

        // Init card game count
        public int CheckCardGameCount(int cardTypeNum){
            // Number of small games on one card of this type; SetServerData reads that many
            // small-game blocks per card.
            return m_gameData.GetSmallGameCount(cardTypeNum);
        }

        // Init card Disk Full Prize
        public int GetFirstPrize(int clientTypeNum){
            return m_gameData.GetFirstPrize(clientTypeNum);
        }

        // Init card name
        public string GetCardName(int cardTypeNum){
            return m_gameData.GetCardName(cardTypeNum);
        }

        /// <summary>
        /// Builds the result of one single-prize small game (types 6 and 7 in SetServerData): a win
        /// flag and an amount, plus the special-game flag and rate.
        /// </summary>
        public BaseDataType.DataType0 SetDataType0(bool winMoney, int prize, bool specialGame = false, int specialRate = 0) {
            BaseDataType.DataType0 newData = new BaseDataType.DataType0();

            newData.m_bSpecialGame = specialGame;
            newData.m_iSpecialRate = specialRate;

            newData.m_bWinMoney = winMoney;
            newData.m_iPrize = prize;
           
            return newData;
        }

        /// <summary>
        /// Copies listPrize into the new object, and listWinMoney only when given. AddRange copies
        /// the elements, so callers may clear and reuse their lists afterwards.
        /// </summary>
        public BaseDataType.DataType1 SetDataType1(List<int> listPrize, bool specialGame = false, int specialRate = 0, List<int> listWinMoney = null) {
            BaseDataType.DataType1 newData = new BaseDataType.DataType1();

            newData.m_bSpecialGame = specialGame;
            newData.m_iSpecialRate = specialRate;

            newData.m_listPrize.AddRange(listPrize);
            if (null != listWinMoney) {
                newData.m_listWinMoney.AddRange(listWinMoney);
            }

            return newData;
        }

        /// <summary>
        /// Keeps only the flags and a copy of listWinMoney; listPrize is not stored. A null
        /// listWinMoney makes AddRange throw, so callers always pass a list.
        /// </summary>
        public BaseDataType.DataType2 SetDataType2(List<int> listPrize, bool specialGame = false, int specialRate = 0, List<BaseDataType.RecordAllItemMoney> listWinMoney = null) {
            BaseDataType.DataType2 newData = new BaseDataType.DataType2();

            newData.m_bSpecialGame = specialGame;
            newData.m_iSpecialRate = specialRate;

            newData.m_listItemMoney.AddRange(listWinMoney);
            return newData;
        }

        /// <summary>
        /// Builds the same DataType2 result as SetDataType2; SetServerData uses it for small-game
        /// types 4 and 5.
        /// </summary>
        public BaseDataType.DataType2 SetDataType3or4(List<int> listPrize, bool specialGame = false, int specialRate = 0, List<BaseDataType.RecordAllItemMoney> listWinMoney = null) {
            BaseDataType.DataType2 newData = new BaseDataType.DataType2();

            newData.m_bSpecialGame = specialGame;
            newData.m_iSpecialRate = specialRate;

            newData.m_listItemMoney.AddRange(listWinMoney);
            return newData;
        }

        /// <summary>
        /// Order matters here: the game data must be initialised before the pages and the select
        /// page read from it, and in test mode the full card sequence is installed before the
        /// select page is built with its count.
        /// </summary>
        private void Start()
        {
            //Main Data Init.
            m_gameData.Init(m_CardTypeData, m_CardShowSort);

            m_buyPage.Init();
            m_scratchPage.Init();

            //Music Control Init.
            MusicPlayer.Mute();
            // -1 selects the default loop, clip 8; see ChangeBackMusic.
            ChangeBackMusic(-1);

            // just for test
            if (m_bTestServer)
            {
                m_gameData.SetNewCardSequence(m_gameData.GetOldCardSequence());
                m_selectCardPage.Init(this, GetCardTypeCount());
                if(XMain.instance.lobby != null)
                {
                    XMain.instance.lobby.backgroundPanel.SetActive(false);
                }
              
                // With vSyncCount 2, Unity ignores targetFrameRate and syncs every second vertical
                // blank.
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;
                ServerInit();

                m_iPlayerMoney = 36000;
            }

            // Without a lobby and its basic info, the scene goes back to the Lobby scene and
            // stops. This also runs in test mode, after the test setup above.
            if (XMain.isDestroy || (XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null))
            {
                XMain.instance.LoadSceneWithLoading("Lobby");
                return;
            }

            m_Network = new GameNetwork();
            m_Network.m_Elmetra = this;
            // The service code is the main code plus 79. When it cannot be added, the scene
            // returns to the lobby before the back event and money are set.
            if (false == XMain.instance.addService(m_Network, A.Link.MainServiceCode + 79))
            {
                XMain.instance.LoadSceneWithLoading("Lobby");
                return;
            }

            XMain.instance.lobby.basicInfo.addBackEvent(gameObject, this.OnClickBack);

            // From here on GetPlayerMoney re-reads the lobby money on every call unless test mode
            // is on.
            m_iPlayerMoney = Lobby.BasicInfo.Money;
        }

        /// <summary>
        /// Only changes the lobby's back-button flag while a lobby exists; with no lobby the call
        /// does nothing.
        /// </summary>
        public void SetBackEnabled(bool isOpen) {
            if(null != XMain.instance.lobby) {
                Lobby.BasicInfo.BackEnabled = isOpen;
            }
        }

        // 呢個係背後個動畫....
        public void BgEffectIsActive(bool isActive){
            m_logoStarAni.gameObject.SetActive(isActive);
            m_bgEffect.gameObject.SetActive(isActive);
        }

        // 轉換背景音樂
        public void ChangeBackMusic(int e_iFestivalIndex){
            // A negative festival index, or a festival whose sound index is negative, falls back
            // to clip 8. For example, ChangeBackMusic(-1) plays clip 8 and ChangeBackMusic(2)
            // plays m_FestivalData[2].m_iSoundIndex when that is 0 or more.
            int iMusicIndex = (e_iFestivalIndex >= 0 && m_FestivalData[e_iFestivalIndex].m_iSoundIndex >= 0) ? m_FestivalData[e_iFestivalIndex].m_iSoundIndex : 8;
            // Asking for the clip already playing does nothing, so a loop is not restarted when
            // the same festival is chosen again.
            if(currentMusic != iMusicIndex){
                if(null != m_bgMusic){
                    m_bgMusic.Stop();
                }
                
                m_bgMusic = null;
                m_bgMusic = SoundManager.GetInstance.BGLoop(iMusicIndex, 1);
                currentMusic = iMusicIndex;
            }
        }

        public void SetMusicVolume(float volume) {
            if(null == m_bgMusic) {
                return;
            }

            // The page volume is scaled by the player's local setting, so 0.5 with a setting of
            // 0.8 gives 0.4. It has no effect before a loop has started.
            m_bgMusic.volume = volume * SoundManager.GetInstance.GetLocalSettingVolume();
        }

        public void BackMusicStop(){
            if(null != m_bgMusic){
                m_bgMusic.Stop();
            }

            m_bgMusic = null;
            // Also stops SoundManager's loop on channel 1, the channel ChangeBackMusic started the
            // loop on.
            SoundManager.GetInstance.StopLoop(1);
        }

        /// <summary>
        /// Plays clip 26 at once and schedules one voice clip one second later.
        /// </summary>
        private void PlayGetItemSound(){  
            SoundManager.GetInstance.PlayOnce(26);
            Invoke("PlayGetItemVoice", 1f);
        }
        
        private void PlayGetItemVoice(){
            // Random.Range with int bounds excludes the maximum, so the voice is clip 27, 28 or
            // 29.
            int soundIndex = UnityEngine.Random.Range(27, 30);
            SoundManager.GetInstance.PlayOnce(soundIndex);
            // Cancels any other pending calls of this method, so several wins in quick succession
            // end after one voice.
            CancelInvoke("PlayGetItemVoice");
        }

        // ***** Init Function *****

        // Init Set >>> Get Card Type & 刮過為7種, 未刮為3種
        public int GetCardTypeCount()
        {
            return m_gameData.GetCardTypeCount();
        }

        public int GetSequenceCardTypeNum(int sequenceIndex)
        {
            // Returns the client card-type number shown at position sequenceIndex of the current
            // sequence, set in Start (test) or NewGameInitialData.
            return m_gameData.GetNewCardSequence(sequenceIndex);
        }

        // Set >>> this Time Buy Card Cost
        public void SetCurrentBuyCardCost(int cardCost) {
            m_iCurrentBuyCardCost = cardCost;
        }

        // Get >>> this Time Buy Card Cost
        public int GetCurrentBuyCardCost() {
            return m_iCurrentBuyCardCost;
        }

        // Set >>> Player Money 購入成功/失敗時, 會減去/不減去
        public void SetPlayerMoney(int buyMoney) {
            // Adds the amount, so a cost must be passed as a negative number to subtract it.
            m_iPlayerMoney = m_iPlayerMoney + buyMoney; 
        }

        // Get >>> Player Money
        public int GetPlayerMoney() {
            // Outside test mode the stored value is replaced by the lobby money on every call; the
            // long is then cast down to int.
            if (!m_bTestServer)
                m_iPlayerMoney = Lobby.BasicInfo.Money;
            return (int)m_iPlayerMoney;
        }

        // Get >>> this cardType's Cost 
        public int GetCardCost(int cardTypeNum) {
            return m_gameData.GetCardCost(cardTypeNum);
        }

        // Set >>> Write Card Amount
        public void SetBuyCardCount(int cardCount){
            m_iBuyCardCount = cardCount;
        }

        // Get >>> Write Card Amount
        public int GetBuyCardCount(){
            return m_iBuyCardCount;
        }

        // Get >>> Now Buy Server CardType Num
        public int GetBuyCardTypeNum(){
            return m_iCurrentBuyCardTypeNum;
        }
        
        // Get >>> Now Buy Size
        public eCardSize GetBuyCardSize(){
            return m_buyCardSize;
        }
        
        // Set Server Card Finally Number.
        public string SetCardServerNum(int index){
            // Despite its name this only reads the serial at index, which must be below the number
            // of cards added for the current purchase.
            return m_listCardServerNum[index];
        }

        // Get >>> Final Win Money.
        public int GetFinalWinMoney(){
            return m_gameData.m_ifinalWinMoney;
        }
		
        // Get >>> Final Player Money.
        public int GetFinalPlayerMoney(){
            return m_gameData.m_ifinalPlayerMoney;
        }
		
        // Get >>> Send Data
        public string GetServerData(){
            return m_gameData.m_sServerData;
        }

        // Open PopUp
        public void BuyPageOpen(int cardTypeNum, eCardSize cardSize) {
            // Records the chosen type, size and cost before the buy page opens, because the buy
            // reply and GetCurrentBuyCardCost depend on them.
            BgEffectIsActive(false);
            m_buyCardSize = cardSize;
            m_iCurrentBuyCardTypeNum = cardTypeNum;
            SetCurrentBuyCardCost(GetCardCost(cardTypeNum));
            m_buyPage.BuyPageOpen(cardTypeNum, cardSize);
        }

        // Scratch Page Open
        public void ScratchPageOpen() {
            // The back button stays disabled while cards are being scratched.
            SetBackEnabled(false);
            if (m_bTestServer){
                SetTestServerData();
            }
            else{
                // With live data the cards are already parsed by SetServerData, which calls this
                // method just before opening the scratch page; here only the buy page is closed.
                m_buyPage.BuyPageClose();
            }
        }

        // Data Reset
        public void DataReset(){
            // Clears the serials and the parsed cards so the next purchase starts from empty
            // lists, and allows the buy page's close button again.
            m_listCardServerNum.Clear();
            m_allCardGameData.Clear();
            SetScratchPlaying(false);
            m_buyPage.BtnCloseIsEnabled(true);
        }

        private void OnDestroy(){
            DataReset();
            MusicPlayer.Unmute();
        }
		
		/// <summary>
		/// Dispatches one received packet by its command byte. Each branch starts its ByteArray at
		/// position 2, past the first two bytes of data. Unknown commands are ignored.
		/// </summary>
		public void NetworkManager(ref byte[] Package)
        {
            // The first byte of Package is read as data[1], so the command type comes from that
            // position.
            byte[] data = A.NetUtil.Concat(new byte[1], Package);
            byte type = data[1];

            ByteArray cardet;

            switch (type)
            {
            case 20: // 購買遊戲
                cardet = new ByteArray(data);
                cardet.position = 2;

                // The first byte after the command is a status; 0 shows system message 102014 and
                // leaves the game through SetLeaveGame.
                if(cardet.readUnsignedByte() == 0){
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102014),
                        SetLeaveGame);
                }
                else{
                    m_gameData.m_sServerData = string.Empty;

                    // Stores every element of cardet, joined by commas, as text in m_sServerData;
                    // GetServerData returns it. This is done before SetServerData reads the rest
                    // of the stream.
                    for (int i = 0; i < cardet.Count; i++)
                    {
                        if (i == (cardet.Count - 1))
                            m_gameData.m_sServerData += cardet[i];
                        else
                            m_gameData.m_sServerData += cardet[i]+",";
                    }

                    SetServerData(cardet);
                    // Marks the scratch round as started only after the cards are parsed and the
                    // scratch page is open.
                    SetScratchPlaying(true);
                }

                break;
            case 21: //遊戲入場的靈機數量刷新
                ByteArray reload = new ByteArray(data);
                reload.position = 2;
                ChangeHistoryCardBuyCount(reload);
                break;
            case 30: // 播放得獎(不論大小獎)的動畫及特效
                // Only sounds are triggered for this command; the packet body is not read.
                PlayGetItemSound();
                break;

            //--新遊戲流程start--
            case 111: // Init GameData -> Only In-Game.
                // For Action Reload Data.
                ByteArray bt0 = new ByteArray(data);
                bt0.position = 2;
                NewGameInitialData(bt0);
                break;
            case 112: // Marquee Ani Data.
                ByteArray bt = new ByteArray(data);
                bt.position = 2;
                MarqueeInitialData(bt);
                break;

            //--新遊戲流程end--
            }
        }

        // Set Scratch Card Playing.
        public void SetScratchPlaying(bool isPlay) {
            // Set true after a buy reply is parsed and false by DataReset.
            m_bScratchPlaying = isPlay;
        }

        // Get Scratch Card Playing.
        public bool GetScratchPlaying() {
            return m_bScratchPlaying;
        }

        /// <summary>
        /// Registered in Start as the lobby back event; leaving means removing this game's network
        /// service.
        /// </summary>
        private void OnClickBack() { SetLeaveGame(gameObject); }

        // 離開遊戲
        private void SetLeaveGame(GameObject obj){
            if (XMain.instance != null) {
                // Removes the same code (main code plus 79) that Start registered.
                XMain.instance.removeService(A.Link.MainServiceCode + 79);
            }
        }
		
        // 遊戲初始化
        public void ServerInit(){

#region old 79色様的初始化
            //歷史購買量即時連線更新
            List<int> initHistoryCardBuyCount = new List<int>{99, 999, 79};
            // Test-only counts for three card types. They are appended and not cleared, so each
            // call adds three more entries.
            m_listHistoryCardBuyCount.AddRange (initHistoryCardBuyCount);
            m_selectCardPage.SetHistoryCardBuyCount(m_listHistoryCardBuyCount);
#endregion
        }
		
        // Change int to Dic.
        public void ChangeHistoryCardBuyCount(ByteArray bt){
            // Packet 21 layout: a count, then that many pairs of server card type and purchase
            // count. A repeated card type in one packet makes Dictionary.Add throw.
            m_historyCardBuyCount.Clear();
            m_listHistoryCardBuyCount.Clear();

            int cardTotalCount = ByteArray.readInt(bt, 2);
            for(int c = 0; c < cardTotalCount; c++){
                m_historyCardBuyCount.Add(ByteArray.readInt(bt, 2), ByteArray.readInt(bt, 4));
            }

            // Walks display positions 0 to count-1 and keeps the count of each position's server
            // type. Types not in the packet are skipped, so the list can be shorter than the
            // sequence and positions shift up.
            for(int index = 0; index < m_historyCardBuyCount.Count; index++){
                if(m_historyCardBuyCount.ContainsKey(ChangeServerCardTypeNum(GetSequenceCardTypeNum(index)))){
                    m_listHistoryCardBuyCount.Add(m_historyCardBuyCount[ChangeServerCardTypeNum(GetSequenceCardTypeNum(index))]);
                }
            }
            m_selectCardPage.SetHistoryCardBuyCount(m_listHistoryCardBuyCount);
        }

        // 初始資料
        public void NewGameInitialData(ByteArray bt){
            // Packet 111 uses the same layout as packet 21 but also decides which card types are
            // offered.
            List<int> oldList = new List<int>();
            oldList.AddRange(m_gameData.GetOldCardSequence());

            List<int> newList = new List<int>();
            List<int> randomList = new List<int>();
            
            m_historyCardBuyCount.Clear();
            m_listHistoryCardBuyCount.Clear();

            int cardCount = ByteArray.readInt(bt, 2);
            for(int index = 0; index < cardCount; index++){
                int tempKey = ByteArray.readInt(bt, 2);
                // Both collections are cleared above, so a second 111 packet with the same keys
                // rebuilds them.
                m_historyCardBuyCount.Add(tempKey, ByteArray.readInt(bt, 4));
                randomList.Add(tempKey);
            }

            // Keeps the entries of the old sequence whose server type appears in the packet, in
            // old order. For example, with an old sequence [0, 1, 2] and a packet listing only the
            // server types of 0 and 2, the new sequence is [0, 2].
            for(int index = 0; index < oldList.Count; index++){
                if(randomList.Contains(m_gameData.GetServerCardTypeNum(oldList[index]))){
                    newList.Add(oldList[index]);
                }
            }
            
            m_gameData.SetNewCardSequence(newList);

            // newList is now the current sequence, so position index maps back to newList[index]
            // and the counts line up with the select-page slots.
            for(int index = 0; index < newList.Count; index++){
                if(m_historyCardBuyCount.ContainsKey(ChangeServerCardTypeNum(GetSequenceCardTypeNum(index)))){
                    m_listHistoryCardBuyCount.Add(m_historyCardBuyCount[ChangeServerCardTypeNum(GetSequenceCardTypeNum(index))]);
                }
            }

            // The select page is rebuilt with as many slots as there are offered types.
            m_selectCardPage.Init(this, newList.Count);
            m_selectCardPage.SetHistoryCardBuyCount(m_listHistoryCardBuyCount);
        }

        // Marquee Data Get.
        public void MarqueeInitialData(ByteArray bt){
            // Each entry is read as: a name length, the name itself, a server card type and a win
            // amount.
            int marqueeMsg = ByteArray.readInt(bt, 2);
            List<MarqueeAni.MarqueeData> getMarqueeData = new List<MarqueeAni.MarqueeData>();
            for(int index = 0; index < marqueeMsg; index++){
                MarqueeAni.MarqueeData tempMarqueeData = new MarqueeAni.MarqueeData();
                tempMarqueeData.playerName = bt.readString(ByteArray.readInt(bt, 2));
                tempMarqueeData.cardTypeNum = ByteArray.readInt(bt, 2);
                tempMarqueeData.winMoney = ByteArray.readInt(bt, 4);

                // Entries are matched against serverTypeNum. Entries for card types this client
                // has not configured are still read, to keep the stream in step, but are not
                // shown.
                int cardIndex = m_gameData.m_cardTypeData.FindIndex(a=>a.serverTypeNum.Equals(tempMarqueeData.cardTypeNum));
                if(cardIndex != -1){ // In My List.
                    getMarqueeData.Add(tempMarqueeData);
                }
            }
            m_marqueeAni.SetMsg(getMarqueeData);
        }

        /// <summary>
        /// Holds one parsed small game with its type number, so that SetServerData can put a card's
        /// small games into their configured slots.
        /// </summary>
        public class SmallGameData { // 計算大數字型別用的
            public int m_iSmallCardType;
            public List<BaseDataType> m_listBaseDataType = new List<BaseDataType>();
        }

        // Server Data Get.
        public void SetServerData(ByteArray bt){
            // These lists are reused for every small game and cleared each time. Their contents
            // survive only because SetDataType1/2/3or4 and SmallGameData copy them with AddRange.
            List<BaseDataType> dicList = new List<BaseDataType>();   // All Scratch Card.
            int smallCardTotal = 0;
            List<SmallGameData> iSmallGameFinalType = new List<SmallGameData>();    // Final Paper Card Type.
            
            bool widgetActive = false;  // 編輯用 - 需要時再拿掉註解
            int widgetAmount = 0;
            List<int> getServerData = new List<int>();
            List<int> iSmallGameData = new List<int>();
            List<BaseDataType.RecordAllItemMoney> dicObj = new List<BaseDataType.RecordAllItemMoney>();   // 編輯用 - 需要時再拿掉註解

            bool isSpecialGameOpen = false;   // 有沒有打開特殊玩法
            int rate = 0;   // 特殊玩法幾倍

            m_gameData.m_ifinalPlayerMoney = ByteArray.readInt(bt, 4);
            m_gameData.m_ifinalWinMoney = ByteArray.readInt(bt, 4);
            SetBuyCardCount(bt.readUnsignedByte());

            int j = 0;
            for(int i = 0; i < m_iBuyCardCount; i++){
                int paperAmount = 0;
                SingleCardGameData singleCardData = new SingleCardGameData();
                singleCardData.m_iCardTypeNum = m_iCurrentBuyCardTypeNum;
                j = 0;
                iSmallGameFinalType.Clear();
                // The serial is the client type plus one in three digits, a dash and the read
                // number in eight digits; type 2 with serial 1234 gives "003-00001234".
                m_listCardServerNum.Add((m_iCurrentBuyCardTypeNum + 1).ToString("000") + "-" + ByteArray.readInt(bt, 4).ToString("00000000"));
                
                // A card holds exactly CheckCardGameCount blocks, and each block starts with its
                // small-game type byte.
                for (; j < CheckCardGameCount(m_iCurrentBuyCardTypeNum); j++){
                    dicList.Clear();

                    smallCardTotal = bt.readUnsignedByte();

                    // Types 6 and 7 have no count byte; every other type is followed by the number
                    // of items to read. For types 6 and 7 paperAmount keeps its earlier value but
                    // is not used.
                    switch(smallCardTotal){
                        //只有 smallCardTotal == 6 or 7的時候 不會讀取count資料
                        case (int)DataBaseConstants.SmallCardType.DataType6: 
                        case (int)DataBaseConstants.SmallCardType.DataType7:
                        break;

                        default: paperAmount = bt.readUnsignedByte();break;
                    }

                    getServerData.Clear();
                    iSmallGameData.Clear();
                    dicObj.Clear();

                    switch(smallCardTotal) {
                    case (int)DataBaseConstants.SmallCardType.DataType1: //隨機出現3個數字型, 有3個以上數字數相同出現的1種
                        widgetActive = false;
                        widgetAmount = 0;

                        for (int p = 0; p < paperAmount; p++) {
                            // Type 1 items are bare amounts. With a card cost of 500 the rate is
                            // 5, so a read value of 40 becomes 200.
                            getServerData.Add(ByteArray.readInt(bt, 4) * GetItemMoneyRate(m_iCurrentBuyCardTypeNum));
                        }
                        dicList.Add(SetDataType1(getServerData));
                        break;

                    case (int)DataBaseConstants.SmallCardType.DataType2:
                    case (int)DataBaseConstants.SmallCardType.DataType3:

                        if(smallCardTotal == (int)DataBaseConstants.SmallCardType.DataType2){
                            widgetActive = false;
                            widgetAmount = 0;
                        }
                        else{
                            widgetActive = true;
                            // Only type 3 carries an extra byte after the count; it is stored as
                            // each item's rate and as the special rate of the result.
                            widgetAmount = bt.readUnsignedByte();
                        }

                        for (int p = 0; p < paperAmount; p++) {
                            BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                            // Each item of types 2 and 3 is a win byte, where any non-zero value
                            // means won, followed by an amount.
                            dic.isWin =  bt.readUnsignedByte() != 0;
                            dic.itemMoney = ByteArray.readInt(bt, 4) * GetItemMoneyRate(m_iCurrentBuyCardTypeNum);
                            dic.rate = widgetAmount;
                            dic.firstPrize = GetFirstPrize(m_iCurrentBuyCardTypeNum);
                            dicObj.Add(dic);
                        }

                        dicList.Add(SetDataType2(getServerData, widgetActive, widgetAmount, dicObj));
                        break;

                    case (int)DataBaseConstants.SmallCardType.DataType4:   // 8個現金數 大於100
                    case (int)DataBaseConstants.SmallCardType.DataType5:   // 8個現金數

                        widgetActive = false;
                        widgetAmount = 0;

                        for (int p = 0; p < paperAmount; p++) {
                            
                            BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                            // Types 4 and 5 read the same win byte and amount but set neither rate
                            // nor first prize.
                            dic.isWin = bt.readUnsignedByte() != 0;
                            dic.itemMoney = ByteArray.readInt(bt, 4) * GetItemMoneyRate(m_iCurrentBuyCardTypeNum);
                            dicObj.Add(dic);
                        }

                        dicList.Add(SetDataType3or4(getServerData, widgetActive, widgetAmount, dicObj));
                        break;

                    // 60-001
                    case (int)DataBaseConstants.SmallCardType.DataType6: //前面3個以上的紙卡一樣贏得1000000或2000000
                        
                        widgetActive = false;
                        widgetAmount = 0;
                        
                        // 是否贏錢
                        isSpecialGameOpen = bt.readUnsignedByte() != 0;

                        // 贏幾倍
                        rate = ByteArray.readInt(bt, 4) * GetItemMoneyRate(m_iCurrentBuyCardTypeNum);
                        
                        dicList.Add(SetDataType0(isSpecialGameOpen, rate, widgetActive, widgetAmount));
                        break;

                    case (int)DataBaseConstants.SmallCardType.DataType7: // 80-008 任意2格贏得現金或什麼都不贏
                        widgetActive = false;
                        widgetAmount = 0;

                        // Type 7 has no win byte: any amount above zero counts as a win, and zero
                        // means nothing won.
                        rate = ByteArray.readInt(bt, 4) * GetItemMoneyRate(m_iCurrentBuyCardTypeNum);
                        isSpecialGameOpen = rate > 0;

                        // 80-008 8個現金數 大於100
                        dicList.Add(SetDataType0(isSpecialGameOpen, rate, widgetActive, widgetAmount));
                        break;
                    }

                    SmallGameData tempGameData = new SmallGameData();   // 計算大數字型別用的
                    tempGameData.m_iSmallCardType = smallCardTotal;   // 計算大數字型別用的
                    tempGameData.m_listBaseDataType.AddRange(dicList); // 計算大數字型別用的
                    iSmallGameFinalType.Add(tempGameData);
                }

                // Smallest to Greatest.  
                for(int smallIndex = 0; smallIndex < CheckCardGameCount(m_iCurrentBuyCardTypeNum); smallIndex++){
                    for(int smallFinalIndex = 0; smallFinalIndex < iSmallGameFinalType.Count; smallFinalIndex++){
                        if(m_gameData.GetSmallGameType(m_iCurrentBuyCardTypeNum, smallIndex) == iSmallGameFinalType[smallFinalIndex].m_iSmallCardType){
                            singleCardData.m_listData.AddRange(iSmallGameFinalType[smallFinalIndex].m_listBaseDataType);  // 計算大數字型別用的
                        }
                    }
                }
                m_allCardGameData.Add(singleCardData); 
            }
            
            // The lobby money is reduced locally by cards times cost, for example 3 cards at 500
            // takes 1500, even though the reply also carries a final player money.
            Lobby.BasicInfo.Money = Lobby.BasicInfo.Money - (GetBuyCardCount() * GetCardCost(m_iCurrentBuyCardTypeNum));
            // Closes the buy page outside test mode before the scratch page opens with every card
            // parsed so far.
            ScratchPageOpen();
            m_scratchPage.ScratchPageOpen(m_allCardGameData);
        }

        /// <summary>
        /// Integer division of the card cost by 100, so a cost of 500 gives 5 and any cost below
        /// 100 gives 0, which turns every parsed amount into 0.
        /// </summary>
        public int GetItemMoneyRate(int cardTypeNum){
            //M54 獎項錢以$為單位 伺服器端要對齊000 以$中次高獎000000為單位 請寫死step為$ 10000 (有換算)
            //M53 獎項錢以$為單位 伺服器端要對齊 以$中次高獎000000為單位
            return (GetCardCost(cardTypeNum) / 100);
        }

        // 實際要放正式伺服器 取得動態放 --
        public void SetTestServerData(){
            // Builds fixed cards for test mode without any server reply. Every amount is the
            // listed value times 100, and each card's results are copied out of the reused lists
            // before they are cleared.
            List<BaseDataType> dicList = new List<BaseDataType>();   // All Scratch Card.

            //4個模式同時設定  購買卡張數
            int iBuyCardtype = GetBuyCardTypeNum();

            bool widgetActive = false;  // 編輯用 - 需要時再拿掉註解
            int widgetAmount = 0;
            List<int> getServerData = new List<int>();
            List<int> iSmallGameData = new List<int>();
            List<BaseDataType.RecordAllItemMoney> dicObj = new List<BaseDataType.RecordAllItemMoney>();   // 編輯用 - 需要時再拿掉註解

            bool widgetIsActive = false;  // 編輯用 - 需要時再拿掉註解
            int widgetActiveAmount = 0;

            // 20200227 重寫 現在的版本是假資料
            // 真實版本直接取得伺服器的回應 不管張數  直接uncover  model
            for (int index = 1; index <= GetBuyCardCount(); index++) {
                // The serial text comes from a custom numeric format string built from the card
                // type.
                m_listCardServerNum.Add(index.ToString("00" + (iBuyCardtype + 1) + "-00000000"));
            }

            // 依序測試4種小卡類型
            for(int cardCount = 0; (cardCount < GetBuyCardCount()) ; cardCount++) {

                SingleCardGameData singleCardData = new SingleCardGameData();
                singleCardData.m_iCardTypeNum = iBuyCardtype;
                getServerData.Clear();
                iSmallGameData.Clear();
                dicList.Clear();
                dicObj.Clear();

                // Type 0 cycles through three fixed layouts by card index modulo 3, type 1
                // alternates two layouts, and type 2 has one layout. Any other type gets cards
                // with no small games.
                switch(iBuyCardtype) {
                    case 0: 
                        if(cardCount % 3 == 0){   // DataType2
                            widgetActive = true;
                            widgetAmount = 20000;
                            dicList.Add(SetDataType0(widgetActive, widgetAmount));

                            //重新設定值
                            getServerData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{1, 2, 1, 1, 50});
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                            
                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();

                            getServerData.AddRange(new List<int>{200, 1000, 5000, 500, 200, 5000});
                            dicList.Add(SetDataType1(getServerData, false));
                        }
                        else if(cardCount % 3 == 1){    // DataType4
                            widgetActive = false;
                            widgetAmount = 500;
                            dicList.Add(SetDataType0(widgetActive, widgetAmount));

                            //重新設定值
                            getServerData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{1, 2, 10000, 5, 100});
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = i == 2;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                            
                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();

                            getServerData.AddRange(new List<int>{200, 2000, 50000, 50000, 100, 100});

                            dicList.Add(SetDataType1(getServerData, false));
                        }
                        else if(cardCount % 3 == 2){    // 80-008 任意2格贏得現金或什麼都不贏
                            widgetActive = false;
                            widgetAmount = 2000;
                            dicList.Add(SetDataType0(widgetActive, widgetAmount));
                            
                            //重新設定值
                            getServerData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{500, 5, 10, 5, 20});
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                            
                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();

                            getServerData.AddRange(new List<int>{100, 200, 500, 1000, 1000, 300});
                            dicList.Add(SetDataType1(getServerData, false));
                        }
                    break;
                    case 1: 
                        if(cardCount % 2 == 0){   // DataType2
                            getServerData.AddRange(new List<int>{2000, 100, 200, 2000, 5000000, 5000000});
                            dicList.Add(SetDataType1(getServerData));

                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();
                            
                            getServerData.AddRange(new List<int>{1, 50, 100, 2, 10});
                            widgetIsActive = true;
                            widgetActiveAmount = 0;
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                            
                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{10000, 50000, 200, 10});
                            widgetIsActive = false;
                            widgetActiveAmount = 0;
                            for (int i = 0; (i < 4) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType3or4(getServerData, widgetIsActive, widgetActiveAmount, dicObj));

                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{50, 100, 2000, 5, 1});
                            widgetIsActive = false;
                            widgetActiveAmount = 0;
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                        }
                        else{    // DataType4
                            getServerData.AddRange(new List<int>{100, 40000, 100, 100, 300000, 400000});
                            dicList.Add(SetDataType1(getServerData));

                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();
                            
                            getServerData.AddRange(new List<int>{10, 2, 1, 1000, 500});
                            widgetIsActive = true;
                            widgetActiveAmount = 10;
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                            
                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{100, 5, 50, 10});
                            widgetIsActive = false;
                            widgetActiveAmount = 0;
                            for (int i = 0; (i < 4) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType3or4(getServerData, widgetIsActive, widgetActiveAmount, dicObj));

                            //重新設定值
                            getServerData.Clear();
                            iSmallGameData.Clear();
                            dicObj.Clear();

                            getServerData.AddRange(new List<int>{50, 30, 1, 5000, 20});
                            widgetIsActive = false;
                            widgetActiveAmount = 0;
                            for (int i = 0; (i < 5) ; i++) {
                                BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                                dic.isWin = false;
                                dic.itemMoney = getServerData[i] * 100;
                                dicObj.Add(dic);
                            }

                            dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                        }
                    break;
                    case 2: 
                        getServerData.Clear();
                        iSmallGameData.Clear();
                        dicObj.Clear();
                            
                        getServerData.AddRange(new List<int>{10000, 10000, 10000, 10000, 10000});
                        widgetIsActive = true;
                        widgetActiveAmount = 1;
                        for (int i = 0; (i < 5) ; i++) {
                            BaseDataType.RecordAllItemMoney dic = new BaseDataType.RecordAllItemMoney();
                            dic.isWin = false;
                            dic.itemMoney = getServerData[i] * 100;
                            dicObj.Add(dic);
                        }

                        dicList.Add(SetDataType2(getServerData, widgetIsActive, widgetActiveAmount, dicObj));
                    break;
                }

                // dicList is copied into the card here and cleared at the top of the next loop
                // pass.
                singleCardData.m_listData.AddRange(dicList);
                m_allCardGameData.Add(singleCardData); 
            }
            // Unlike SetServerData, this does not change the lobby money; money in test mode is
            // kept in m_iPlayerMoney.
            m_scratchPage.ScratchPageOpen(m_allCardGameData);
        }
    }
}

/*
 * Runs a scrolling chat ticker. Chat packets are measured, split into lines that fit theLabelObj's
 * width and queued in msgMakerList. Every half second one queued line moves into a label, either a
 * new one spawned from PrefabShow or, once 18 exist, a recycled one. Each time XMain raises
 * onGraphicUpdate, every label climbs toward its next slot, fades after its display time, and is
 * emptied and parked below view when it reaches the top. The runOver flag links the two loops, and
 * SetOpen and SetInChatRoom switch the ticker on, off or out of view.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class JSNewsShowFast : MonoBehaviour {
    public GameObject NEWSRoot;
    public GameObject PrefabShow;//要產生的prefab
    public GameObject panelRef;
    public Vector2 defaultPosition;
    public Vector2 leftBottomPosition;

    public UILabel theLabelObj;

    public Vector3 LabelBeginPos;

    /// <summary>
    /// Seconds a line stays fully visible before it starts fading; SetOpen sets it to the option
    /// value plus one.
    /// </summary>
    int showTime = 10;

    /// <summary>
    /// True while the root is parked off screen, so SetDisplayPosition only records a new position
    /// until ShowNEWS applies it.
    /// </summary>
    private bool mShouldHide;


    /// <summary>
    /// First-in, first-out queue of wrapped lines waiting for a label; MakeMsg always takes index
    /// 0. Several methods also use this list as their lock object.
    /// </summary>
    private List<string> msgMakerList = new List<string>();

    /// <summary>
    /// MakeMsg spawns new labels only while fewer than 18 exist and otherwise reuses emptied ones;
    /// labels are reset rather than destroyed.
    /// </summary>
    public List<NewLabelObj> LabelList = new List<NewLabelObj>();

    /// <summary>
    /// Upward step, in local units, that each moving label takes per graphic update.
    /// </summary>
    int offset = 20;
    bool open = true;
    /// <summary>
    /// Copied onto every label's 淡出選項 on each graphic update; SetOpen clears it for option -1 so
    /// lines never fade by time.
    /// </summary>
    bool 淡出開關 = true;

    private DisplayPosition mDisplayPostion;

    public enum DisplayPosition {
        Default,
        LeftBottom,
    }
    private static JSNewsShowFast _instance = null;
    /// <summary>
    /// Looked up lazily with FindObjectOfType and cached; OnDestroy clears the cache so a later
    /// access searches the scene again.
    /// </summary>
    public static JSNewsShowFast instance {
        get {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<JSNewsShowFast>();
            return _instance;
        }
    }

    /// <summary>
    /// Set after each completed graphic update and cleared when MakeMsg recycles a label. MakeMsg
    /// places nothing while it is false, so the first line waits for a graphic update.
    /// </summary>
    bool runOver = false;

    /// <summary>
    /// Reused output list for WrapText, which clears it at the start of each call.
    /// </summary>
    private List<string> mMessageBuffer = new List<string>();

    // Use this for initialization
    void Start() {
        NEWSRoot.transform.localPosition = defaultPosition;
        // MakeMsg first runs after 2 seconds and then every 0.5 seconds, so at most one queued
        // line enters per half second.
        InvokeRepeating("MakeMsg", 2f, 0.5f);
        // Applies the saved chat option: 0 closes the ticker, -1 keeps lines from fading, and any
        // other value sets the display time.
        SetOpen(XMain.instance.localSetting.chatValue);
        if (!XMain.isDestroy)
            XMain.instance.onGraphicUpdate += OnGraphicUpdate;
    }

    /// <summary>
    /// Unsubscribes only while XMain still exists, matching the guarded subscription in Start.
    /// </summary>
    void OnDestroy() {
        if (!XMain.isDestroy) {
            XMain.instance.onGraphicUpdate -= OnGraphicUpdate;
        }
        LabelList.Clear();
        if (_instance != null) {
            _instance = null;
        }
    }

    /// <summary>
    /// Entering the chat room always hides the ticker; leaving shows it again only when it is open,
    /// so a closed ticker stays hidden.
    /// </summary>
    public void SetInChatRoom(bool isInChatRoom) {
        if (isInChatRoom) {
            DisNEWS();
        } else if (open) {
            ShowNEWS();
        }
    }

    private void DisNEWS() {
        mShouldHide = true;
        //隱藏的話往右移動一個Canvas大小
        NEWSRoot.transform.localPosition = new Vector3(1250f, defaultPosition.y, 0);
    }

    private void ShowNEWS() {
        mShouldHide = false;
        NEWSRoot.transform.localPosition = GetVector2(this.mDisplayPostion);
    }

    public void SetDisplayPosition(DisplayPosition value) {
        this.mDisplayPostion = value;
        if (!mShouldHide) {
            NEWSRoot.transform.localPosition = GetVector2(this.mDisplayPostion);
        }
    }

    /// <summary>
    /// Unknown enum values fall back to defaultPosition.
    /// </summary>
    private Vector2 GetVector2(DisplayPosition pos) {
        switch (pos) {
            case DisplayPosition.Default:
                return this.defaultPosition;
            case DisplayPosition.LeftBottom:
                return this.leftBottomPosition;
            default:
                return this.defaultPosition;
        }
    }

    /// <summary>
    /// Worked example: theOption 5 leaves the ticker open with showTime 6 and pushes every existing
    /// label to the top, so each is emptied on the next graphic update. theOption 0 hides the root
    /// and discards queued lines, but labels already on screen are left as they are.
    /// </summary>
    public void SetOpen(int theOption) {

        bool newStatus = true;
        // Reset before the checks so that only option -1 disables fading.
        淡出開關 = true;
        if (theOption == 0) {
            newStatus = false;
        } else if (theOption == -1) {
            淡出開關 = false;
        } else {
            showTime = theOption + 1;
            lock (msgMakerList) {
                for (int j = 0; j < LabelList.Count; j++) {
                    NewLabelObj t = LabelList[j];
                    if (t == null) {
                        continue;
                    }
                    t.設定時間全部消失();
                }
            }
        }
        open = newStatus;

        if (open) {
            ShowNEWS();
        }
        else {
            DisNEWS();
        }

        if (!open) {
            lock (msgMakerList) {
                msgMakerList.Clear();
            }
        }
    }

    /// <summary>
    /// Drops the packet while the ticker is closed, or when it is a sticker, custom sticker, custom
    /// voice or gold pig message. Otherwise WrapText splits it into lines, and each non-empty line
    /// joins the end of the queue.
    /// </summary>
    public void AddMessage(Lobby.ChatPacket packet) {
        if (!open) {
            return;
        }

        if (Lobby.MessageUtils.IsSticker(packet)) {
            return;
        }

        if (Lobby.MessageUtils.IsCustomSticker(packet)) {
            return;
        }

        if (Lobby.MessageUtils.IsCustomVoice(packet)) {
            return;
        }

        if (Lobby.MessageUtils.IsGoldPig(packet)) {
            return;
        }

        WrapText(packet, theLabelObj, mMessageBuffer);
        for (int i = 0, j = mMessageBuffer.Count; i < j; i++) {
            var text = mMessageBuffer[i];
            // WrapText emits an empty line when the first nickname alone is wider than the label,
            // and that line is skipped here.
            if (!string.IsNullOrEmpty(text)) {
                this.msgMakerList.Add(text);
            }
        }
    }

    [Obsolete("Deprecated")]
    public void AddMessage(List<Lobby.ChatMessage> msgList) {
        if (!open) {
            return;
        }
        lock (msgMakerList) {
            for (int i = 0; i < msgList.Count; i++) {
                string tempStr = msgList[i].Message;
                // Skips empty messages and messages consisting only of the character with code 25.
                if (!string.IsNullOrEmpty(tempStr) && !tempStr.Equals(Convert.ToChar(25).ToString())) {
                    this.msgMakerList.Add(tempStr);
                }
            }
        }
    }

    [Obsolete("Deprecated")]
    public void AddMessage(String newMsg, String ColorStr = "") {
        if (!open)
            return;
        //貼圖 不派給跑馬燈
        if (newMsg.Contains(Convert.ToChar(27).ToString())) {
            // A message containing character 27 is dropped unless some occurrence is directly
            // followed by "|*".
            if (!newMsg.Contains(Convert.ToChar(27).ToString() + "|*")) {
                return;
            }
        }
        lock (msgMakerList) {
            // ColorStr is prefixed so the wrapped lines carry it; wrapped pieces that are empty or
            // equal to the code-25 character are not queued.
            List<string> tmpStrList = StickerMgr.Instance.WrapText(ColorStr + newMsg, theLabelObj, false, false, string.Empty);
            for (int j = 0; j < tmpStrList.Count; j++) {
                if (tmpStrList[j] == string.Empty || tmpStrList[j].Equals(Convert.ToChar(25).ToString()))
                    continue;
                this.msgMakerList.Add(tmpStrList[j]);
            }
        }
    }

    /// <summary>
    /// Places at most one queued line per call. It does nothing while the ticker is closed, while
    /// runOver is false, while the queue is empty, or while XMain shows loading.
    /// </summary>
    private void MakeMsg() {
        if (!open)
            return;

        if (!runOver)
            return;

        if (msgMakerList.Count == 0)
            return;

        if (XMain.instance.isLoadingShowing())
            return;

        lock (msgMakerList) {

            // At 18 labels, a label whose text Label結束 emptied is reused at LabelBeginPos with
            // fresh alpha and a new display time, and runOver is cleared. When every label still
            // shows text, the line stays queued for a later tick.
            if (LabelList.Count >= 18) {
                bool haveOneClear = false;
                NewLabelObj t = null;
                for (int j = 0; j < LabelList.Count; j++) {
                    t = LabelList[j];
                    if (t == null)
                        continue;
                    if (string.IsNullOrEmpty(t.theLabel.text)) {
                        haveOneClear = true;
                        break;
                    }
                }
                if (t == null)
                    return;
                if (!haveOneClear)
                    return;
                string newText = msgMakerList[0];
                msgMakerList.RemoveAt(0);
                t.theLabel.text = newText;
                t.disTime = DateTime.Now.AddSeconds(showTime);
                t.theRoot.transform.localPosition = LabelBeginPos;
                t.ReSetAlpha();

                runOver = false;
            } else {
                string newText = msgMakerList[0];
                msgMakerList.RemoveAt(0);
                動態生成Label(newText, LabelBeginPos, DateTime.Now.AddSeconds(showTime));
            }

            // Every label with text, including the one just filled, is marked to move up one slot,
            // so each new line pushes the visible ones up by 40 units.
            for (int j = 0; j < LabelList.Count; j++) {
                NewLabelObj t = LabelList[j];
                if (t.theLabel.text != string.Empty) {
                    t.開始位移 = true;
                }
            }
        }
    }

    /// <summary>
    /// 動態生成現場裡
    /// </summary>
    /// <param name="msg"></param>	
    /// <param name="pos"></param>	
    /// <param name="disTime"></param>	
    private void 動態生成Label(string msg, Vector3 pos, DateTime disTime) {
        // The prefab must contain children named NEWSLabel and back, carrying a UILabel and a
        // UITexture. The new object is parented to panelRef at unit scale and appended to
        // LabelList.
        GameObject tempObject = (GameObject)Instantiate(PrefabShow);
        tempObject.transform.parent = panelRef.transform;
        tempObject.transform.localScale = Vector3.one;
        tempObject.transform.localPosition = pos;
        UILabel tempLabel = tempObject.transform.Find("NEWSLabel").gameObject.GetComponent<UILabel>();
        tempLabel.text = msg;

        UITexture tempTexture = tempObject.transform.Find("back").gameObject.GetComponent<UITexture>();
        NewLabelObj newLabelObj = new NewLabelObj(tempObject, tempLabel, tempTexture, disTime);
        LabelList.Add(newLabelObj);
    }

    /// <summary>
    /// Moves every label to 置頂位置, so each one is emptied by its own top check on the next graphic
    /// update rather than immediately.
    /// </summary>
    public void ClearAll() {
        lock (msgMakerList) {
            for (int j = 0; j < LabelList.Count; j++) {
                NewLabelObj t = LabelList[j];
                if (t == null) {
                    continue;
                }
                t.設定時間全部消失();
            }
        }
    }

    /// <summary>
    /// Raises the graphic update event.
    /// </summary>
    /// <param name="a_isLoadingScene">
    /// If set to <c>true</c> a_is loading scene.
    /// </param>
    private void OnGraphicUpdate(bool a_isLoadingScene) {
        // Nothing moves or fades during scene loading, and runOver keeps its previous value.
        if (a_isLoadingScene) {
            return;
        }

        // An exception from any label stops the pass for the remaining labels, is logged, and
        // leaves runOver unchanged.
        try {
            for (int j = 0; j < LabelList.Count; j++) {
                NewLabelObj t = LabelList[j];
                t.淡出選項 = 淡出開關;
                t.Update(offset);
            }
            runOver = true;
        } catch (Exception e) {
            UnityEngine.Debug.Log("[error] jsnews" + " , ex = " + e.Message);
        }
    }

    /// <summary>
    /// Fills result with display lines no wider than label.width, measuring with NGUIText after
    /// UpdateNGUIText has loaded the label's settings. Nickname units are measured whole and
    /// appended as BBCode. Word and card units are measured character by character, and each
    /// finished line is wrapped in the color of the latest such unit. Units of other types are
    /// ignored, and any sticker, custom sticker or custom sound unit leaves result empty.
    /// </summary>
    private void WrapText(Lobby.ChatPacket packet, UILabel label, List<string> result) {
        int currentWidth = 0;

        int width = label.width;
        string tempColor = string.Empty;
        string lastColor = string.Empty;
        Lobby.MessageType packetType = packet.Type;

        StringBuilder buffer = new StringBuilder();
        result.Clear();
        label.UpdateNGUIText();

        for (int i = 0, count = packet.ChatUnits.Count; i < count; ++i) {
            var unit = packet.ChatUnits[i];
            if (unit is Lobby.ChatUnitSticker) {
                result.Clear();
                return;
            } else if (unit is Lobby.ChatUnitCustomSticker) {
                result.Clear();
                return;
            } else if (unit is Lobby.ChatUnitCustomSound) {
                result.Clear();
                return;
            }

            string contentStr = unit.contentStr;
            if (unit is Lobby.ChatUnitNickName || unit is Lobby.ChatUnitNickNameWithHead) {
                int unitWidth = Mathf.RoundToInt(NGUIText.CalculatePrintedSize(contentStr).x);

                if (string.IsNullOrEmpty(tempColor)) {
                    var trimName = contentStr.Trim();
                    if (packetType == Lobby.MessageType.Whisper) {
                        if (!string.IsNullOrEmpty(trimName)) {
                            // A whisper packet whose nickname belongs to a blocked player is
                            // discarded entirely.
                            if (XMain.instance.lobby.IsBlockPlayer(trimName)) {
                                result.Clear();
                                return;
                            }
                        }
                    }
                }

                // A nickname that does not fit starts a new line; the flushed line is added
                // without a color wrapper.
                if (currentWidth + unitWidth > width) {
                    result.Add(buffer.ToString());
                    buffer.Length = 0;
                    currentWidth = 0;
                }

                buffer.Append(unit.ToBBCode());
                currentWidth += unitWidth;
            } else if (unit is Lobby.ChatUnitWords || unit is Lobby.ChatUnitCard) {
                // The color of the latest word or card unit is applied to every line flushed after
                // it, including text that came from earlier units.
                lastColor = (unit as Lobby.ChatUnitWithColor).colorStr;
                for (int j = 0; j < contentStr.Length; j++) {
                    char tempChar = contentStr[j];
                    int charWidth = Mathf.RoundToInt(NGUIText.CalculatePrintedSize(tempChar.ToString()).x);

                    Lobby.EmojiStickerInfo stickerInfo = Lobby.EmojiStickerProvider.MatchStickerSymbol(contentStr, j);
                    // Worked example: width 300, currentWidth 295 and charWidth 8 give 303 > 300,
                    // so the buffered text becomes a finished line and this character starts the
                    // next one with currentWidth 8.
                    if (currentWidth + charWidth > width) {
                        var newResultString = buffer.ToString();
                        buffer.Length = 0;
                        result.Add(ConvertToBBCodeFormat(newResultString, lastColor));
                        currentWidth = 0;
                    }

                    // An emoji symbol that starts at j is written as its prefix character plus its
                    // name, and j skips its remaining CharCount - 1 characters. Only the first
                    // character's width is counted.
                    if (stickerInfo != null) {
                        buffer.Append(stickerInfo.PrefixChar).Append(stickerInfo.Name);
                        j += (stickerInfo.CharCount - 1);
                    }
                    else {
                        buffer.Append(tempChar);
                    }
                    currentWidth += charWidth;
                }
            }
        }

        // Any leftover text becomes the final line.
        string resultString = buffer.ToString();
        if (!string.IsNullOrEmpty(resultString)) {
            result.Add(ConvertToBBCodeFormat(resultString, lastColor));
        }
    }

    private string ConvertToBBCodeFormat(string original, string color) {
        // Example: color ff0000 and text hi give [ff0000]hi[-].
        return string.Format("[{0}]{1}[-]", color, original);
    }

    /// <summary>
    /// One ticker line: its root object, label and background, plus the state that drives its
    /// climb, fade and reset. 終點 is the y the line moves to next; it starts at 第一次上移的終點 and rises
    /// by 下次位移 after each arrival.
    /// </summary>
    public class NewLabelObj {
        public GameObject theRoot;
        public UILabel theLabel;
        public UITexture back;
        public DateTime disTime;
        int 終點 = 0;

        public bool 開始位移 = false;
        int 第一次上移的終點 = -215;
        int 置頂位置 = 330;
        int 下次位移 = 40;

        bool 可以淡出 = true;
        float 淡出值 = 1f;
        public NewLabelObj(GameObject objTemp, UILabel label, UITexture textureTemp, DateTime disTimeTemp) {
            theRoot = objTemp;
            theLabel = label;
            back = textureTemp;
            disTime = disTimeTemp;
            ReSetAlpha();
            終點 = 第一次上移的終點;
        }

        /// <summary>
        /// Restores full label opacity and sets the background to 0.58.
        /// </summary>
        public void ReSetAlpha() {
            theLabel.alpha = 1f;
            back.alpha = 0.58f;
        }

        /// <summary>
        /// Order on each graphic update: move, then fade, then the top check that empties the line
        /// once y reaches 置頂位置.
        /// </summary>
        public void Update(int offset) {
            Up(offset);
            淡出Update();
            置頂處理();
        }

        /// <summary>
        /// Worked example with offset 20 and 終點 -215: from y -250 the line steps to -230. Then -230
        /// + 20 = -210 is at or past -215, so it snaps to -215, sets 終點 to -175 and stops until
        /// MakeMsg marks it again. Alpha is restored on every moving step.
        /// </summary>
        public void Up(int offset) {
            if (!開始位移)
                return;

            Vector3 pos = theRoot.transform.localPosition;
            if (pos.y + offset >= 終點) {
                theRoot.transform.localPosition = new Vector3(pos.x, 終點, pos.z);
                終點 = 終點 + 下次位移;
                開始位移 = false;
            }
            else {
                theRoot.transform.localPosition = new Vector3(pos.x, pos.y + offset, pos.z);
            }
            ReSetAlpha();
        }

        private void 淡出Update() {
            if (!可以淡出)
                return;
            // Fading starts only once disTime has passed.
            if (disTime > DateTime.Now)
                return;
            // At 2.5 per second, a line fades from 1 to 0 in 0.4 seconds, with the background kept
            // 0.45 below the label.
            淡出值 = 淡出值 - Time.deltaTime * 2.5f;
            if (淡出值 <= 0f) {
                Label結束();
                return;
            }
            theLabel.alpha = 淡出值;
            back.alpha = 淡出值 - 0.45f;
        }

        public bool 淡出選項 {
            set {
                可以淡出 = value;
            }
            get {
                return 可以淡出;
            }
        }

        /// <summary>
        /// Empties the text, parks the root at y -300, pushes disTime 100 days ahead so it will not
        /// fade, and resets 終點. The empty text marks the label as free for reuse in MakeMsg.
        /// </summary>
        public void Label結束() {
            開始位移 = false;
            淡出值 = 1f;
            theLabel.text = string.Empty;
            Vector3 pos = theRoot.transform.localPosition;
            theRoot.transform.localPosition = new Vector3(pos.x, -300f, 0f);
            ReSetAlpha();
            disTime = DateTime.Now.AddDays(100);
            終點 = 第一次上移的終點;
        }

        private void 置頂處理() {
            if (theRoot.transform.localPosition.y >= 置頂位置)
                Label結束();
        }

        /// <summary>
        /// Only moves the label to 置頂位置; the top check in the next Update does the actual clearing.
        /// </summary>
        public void 設定時間全部消失() {
            Vector3 pos = theRoot.transform.localPosition;
            theRoot.transform.localPosition = new Vector3(pos.x, 置頂位置, pos.z);
        }
    }
}

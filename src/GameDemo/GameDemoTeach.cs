/*
 * Runs a scripted tutorial overlay on top of a game screen: Show picks one TextAsset script by
 * game ID, queues its lines, and nextCommand takes one line at a time, first hiding every overlay
 * widget and then rebuilding the screen from that line's tab-separated, colon-delimited
 * directives. A line advances only when something calls nextCommand again. That can be a tap
 * inside the nextClick rectangle, a square or circle mask finishing its shrink with autoNext in
 * Update, a role tween callback, a loaded panel, the help close button, the game's run-score event
 * or the back button. Start hides the overlay and moves the lobby news panel away. OnDestroy puts
 * the news panel back, unhooks the handlers it can reach, reports the tutorial finished and
 * deletes the PlayerPrefs key that Show wrote. State carried between lines includes the command
 * queue, cardNumber, transFinishFlip, ItemPanel and the control manager found by WaitIntoGameView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lobby;
using Evrolia;
using Game45;
using Game61;

namespace GameDemo
{
    /// <summary>
    /// Scene-wired MonoBehaviour; all widget fields below are assigned in the inspector and are
    /// used without null checks in clear, so each must be set.
    /// </summary>
    public class GameDemoTeach : MonoBehaviour
    {

        /// <summary>
        /// Chooses the script in Show and the branch taken in the parameterless SpinToPlayGame.
        /// </summary>
        public int m_GameID;
        /// <summary>
        /// Indexed by GetGameDataIndex, so slot 0, 1 and 2 must hold the scripts for game IDs 45,
        /// 17 and 61 in that order.
        /// </summary>
        public TextAsset[] settings;
        /// <summary>
        /// Pool of dimming rectangles; blackBG directives fill them in order through blackBgIndex,
        /// while whiteBG overwrites slots 0 to 3 to frame a hole.
        /// </summary>
        public UIWidget[] blackBG;
        /// <summary>
        /// Labels chosen by the index field of a text directive.
        /// </summary>
        public UILabel[] text;
        public UIFingerWaveEff m_UIFingerWaveEff;
        public UISprite tip;
        /// <summary>
        /// Tap target; onClick treats its localPosition as the top-left corner, extending width to
        /// the right and height downward.
        /// </summary>
        public UIWidget nextClick;
        public UISpriteAnimation role;
        public TweenAlpha transTween;
        /// <summary>
        /// Four blockers that frame the click target; the click directive only builds the frame
        /// when at least four are assigned.
        /// </summary>
        public UIWidget[] masks;
        public TweenPosition roleTweenPos;
        public TweenAlpha roleTweenAlpha;
        public FucusSquareMask sqMask;
        public FucusCircleMask circleMask;
        public UIWidget whiteBG;
        public GameObject skipBtn;

        /// <summary>
        /// Next free blackBG slot for the current line; reset to 0 at the start of each line.
        /// </summary>
        private int blackBgIndex;
        /// <summary>
        /// Size that Update shrinks circleMask towards; taps are ignored until it is reached.
        /// </summary>
        private float circleTargetSize;
        private float sqTargetSize;
        /// <summary>
        /// When true, reaching the target size hides the mask and advances without a tap.
        /// </summary>
        private bool circleAutoNext;
        private bool sqAutoNext;
        /// <summary>
        /// Set by GetGameItemCard and read later when the add-item panel and the item panel are
        /// shown.
        /// </summary>
        private int cardNumber;
        /// <summary>
        /// Mirror state applied when a trans fade-out ends; clear does not reset it, so it carries
        /// over to later lines.
        /// </summary>
        private bool transFinishFlip;

        public GameFramework m_GameFramework;
        public Public.CGameControlMgr m_CGameControlMgr;

        /// <summary>
        /// Remaining script lines, consumed from index 0.
        /// </summary>
        private List<string> commands = new List<string>();
        /// <summary>
        /// News panel position saved in Start and restored in OnDestroy.
        /// </summary>
        private Vector3 panelNewsOldPos = Vector3.zero;
        /// <summary>
        /// Default alpha for dimming rectangles when a directive gives none.
        /// </summary>
        private float blackAlpha = 0.66f;
        /// <summary>
        /// Set when the item panel bundle loads; needed by UseGameItemCard and SpinToPlayGame.
        /// </summary>
        private ItemPanel ItemPanel;

        void Start()
        {
            // clear runs before any script is loaded, so nothing of the overlay shows until Show
            // queues a line.
            transTween.gameObject.SetActive(false);
            skipBtn.SetActive(false);
            clear();
            // UICamera.onClick is a static event, so every UI click anywhere reaches onClick until
            // OnDestroy removes it.
            UICamera.onClick += onClick;

            //關閉小的頭像框
            UIMsgBox.setPanel(false);

            // The news panel is shifted to (-1280, 1280) so it is out of view during the tutorial;
            // its old position is kept for OnDestroy.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.panelNews != null)
            {
                panelNewsOldPos = XMain.instance.lobby.panelNews.transform.localPosition;
                XMain.instance.lobby.panelNews.transform.localPosition = new Vector3(-1280, 1280);
            }
        }

        /// <summary>
        /// Ignores the clicked object and hit-tests the first touch against nextClick instead, so
        /// only a tap inside the target advances.
        /// </summary>
        void onClick(GameObject go)
        {
            // 如果点击方式是圆形或者方形时，必须点击到圆或方框内
            if (sqMask != null)
            {
                // While the square mask is still shrinking towards its target, taps are swallowed.
                if (sqMask.gameObject.activeSelf)
                {
                    if (sqMask._Size > sqTargetSize)
                    {
                        //点击未结束
                        return;
                    }
                }
            }

            if (circleMask != null)
            {
                if (circleMask.gameObject.activeSelf)
                {
                    if (circleMask._Size > circleTargetSize)
                    {
                        //点击未结束
                        return;
                    }
                }
            }

            // No advancing while the transition tween object is shown.
            if (transTween.gameObject.activeSelf) return;
            // With no active touch there is no position to test, so the click is ignored.
            if (Input.touchCount <= 0) return;
            if (nextClick == null) return;
            if (UICamera.mainCamera == null) return;

            // The touch is converted to this object's local space and compared with
            // nextClick.transform.localPosition, so both are handled as local coordinates of the
            // same frame.
            Vector3 tochPos = UICamera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint3x4(tochPos);
            Debug.Log("localPos: " + localPos + " nextClick: " + nextClick.transform.localPosition + " w: " + nextClick.width + " h: " + nextClick.height);
            if (nextClick.gameObject.activeSelf)
            {
                // Strict bounds test: nextClick at (100, -50), 200 wide and 80 high, accepts x in
                // (100, 300) and y in (-130, -50); points on the edges do not count.
                if (localPos.x > nextClick.transform.localPosition.x)
                {
                    if (localPos.x < nextClick.transform.localPosition.x + nextClick.width)
                    {
                        if (localPos.y < nextClick.transform.localPosition.y)
                        {
                            if (localPos.y > nextClick.transform.localPosition.y - nextClick.height)
                            {
                                nextCommand();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shrinks whichever mask is active by a fixed step each frame, so the speed depends on
        /// frame rate.
        /// </summary>
        void Update()
        {
            //控制mask
            // 圆 方 等比例变小
            if (sqMask != null)
            {
                // The square shrinks by 0.1 per frame; from its start size 2 to a target of 0.5
                // takes (2 - 0.5) / 0.1 = 15 frames.
                if (sqMask.gameObject.activeSelf)
                {
                    if (sqMask._Size > sqTargetSize)
                    {
                        sqMask._Size -= 0.1f;
                        if (sqMask._Size <= sqTargetSize)
                        {
                            // Snaps to the exact target, because the last step can overshoot below
                            // it.
                            sqMask._Size = sqTargetSize;

                            if (sqAutoNext)
                            {
                                // With autoNext the mask is hidden and the script advances with no
                                // tap.
                                sqMask.gameObject.SetActive(false);
                                nextCommand();
                            }
                        }
                        // Returning here means the circle does not shrink in a frame where the
                        // square did, so the square takes priority.
                        return;
                    }
                }
            }

            // 圆 从大到小 缩回去
            if (circleMask != null)
            {
                if (circleMask.gameObject.activeSelf)
                {
                    if (circleMask._Size > circleTargetSize)
                    {
                        // The circle shrinks by 0.05 per frame from its start size 1; for a target
                        // of 0.3 that is 14 frames.
                        circleMask._Size -= 0.05f;
                        if (circleMask._Size <= circleTargetSize)
                        {
                            circleMask._Size = circleTargetSize;

                            if (circleAutoNext)
                            {
                                circleMask.gameObject.SetActive(false);
                                nextCommand();
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reverses what Start and Show set up and ends the tutorial whichever way this object was
        /// destroyed.
        /// </summary>
        void OnDestroy()
        {
            //開啟小的頭像框
            UIMsgBox.setPanel(true);

            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.panelNews != null)
            {
                XMain.instance.lobby.panelNews.transform.localPosition = panelNewsOldPos;
            }

            // Must be removed here because the event is static and would otherwise keep calling
            // into a destroyed component.
            UICamera.onClick -= onClick;

            //返回大廳監聽
            UIEventListener.Get(XMain.instance.lobby.basicInfo.btnBack).onClick -= ClickExit;

            if (ItemPanel != null)
            {
                ItemPanel.onPanelEnd -= hideEndPanel;
            }

            //結束新手教學
            Utility.TeachMgr.finishTeach(2, false);

            // Show writes this key when a tutorial begins; deleting it marks that none is in
            // progress.
            PlayerPrefs.DeleteKey("GameDemoTeach");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Hides every overlay widget and resets the mask targets and autoNext flags; nextCommand
        /// calls it first, so each script line describes the whole screen. The role sprite, skip
        /// button and transition tween are left untouched and carry over between lines.
        /// </summary>
        void clear()
        {
            for (int i = 0; i < blackBG.Length; i++)
            {
                blackBG[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < text.Length; i++)
            {
                text[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < masks.Length; i++)
            {
                masks[i].gameObject.SetActive(false);
            }

            m_UIFingerWaveEff.gameObject.SetActive(false);
            tip.gameObject.SetActive(false);
            nextClick.gameObject.SetActive(false);
            // Disabling the role tweens stops any move or trans animation that is still running
            // when a line is advanced early.
            roleTweenAlpha.enabled = false;
            roleTweenPos.enabled = false;
            sqMask.gameObject.SetActive(false);
            circleMask.gameObject.SetActive(false);
            circleTargetSize = 0;
            sqTargetSize = 0;
            circleAutoNext = false;
            sqAutoNext = false;
            whiteBG.gameObject.SetActive(false);
        }

        /// <summary>
        /// Entry point: records the game, loads the script for _GameID and runs its first line.
        /// </summary>
        public void Show(int _GameID, GameFramework _GameFramework)
        {
            m_GameID = _GameID;
            m_GameFramework = _GameFramework;

            //紀錄遊戲類型，如果關閉時進行中的新手教學尚未完成，顯示錯誤訊息
            PlayerPrefs.SetString("GameDemoTeach", m_GameFramework.gameID.ToString());
            PlayerPrefs.Save();

            int GameDataIndex = GetGameDataIndex(_GameID);

            // An unknown game ID leaves the queue empty and the overlay cleared, while the key
            // saved above stays set.
            if (GameDataIndex == -1)
                return;

            // Lines are appended, so a second Show call queues its script after the remaining
            // lines; empty lines are kept here and trimmed in nextCommand.
            commands.AddRange(settings[GameDataIndex].text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None));
            SetMask(false);

            //開始第一筆指令
            nextCommand();
        }

        /// <summary>
        /// When active, covers the play area at (-140, 0), 1560 by 720, with its collider enabled
        /// so it catches taps; Show starts with it off.
        /// </summary>
        public void SetMask(bool _active)
        {
            if (_active)
            {
                whiteBG.transform.localPosition = new Vector3(-140, 0);
                whiteBG.width = 1560;
                whiteBG.height = 720;
                BoxCollider col = whiteBG.GetComponent<BoxCollider>();
                col.enabled = true;
                whiteBG.gameObject.SetActive(true);
                whiteBG.ResizeCollider();
            }
            else
            {
                whiteBG.gameObject.SetActive(false);
            }
        }

        //取得遊戲教學腳本
        private int GetGameDataIndex(int GameID)
        {
            if (GameID == 45)
            {
                return 0;
            }
            else if (GameID == 17)
            {
                return 1;
            }
            else if (GameID == 61)
            {
                return 2;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Hiding the transition object lets onClick accept taps again.
        /// </summary>
        public void onEndTransTween()
        {
            transTween.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pops the front line, splits it on tabs into tokens and each token on ':' into fields;
        /// field 0 names the directive. All tokens of one line are applied together, for example
        /// "whiteBG:100:-200:300:150", "text:0:120:-380:msg" and "click:100:-200:300:150".
        /// </summary>
        public void nextCommand()
        {
            clear();

            // With the queue empty the overlay is left cleared; this object is not destroyed here.
            if (commands.Count == 0)
            {
                //结束教学
                return;
            }

            string command = commands[0].Trim();
            commands.RemoveAt(0);

            // A blank line leaves the screen cleared and does not advance by itself.
            if (string.IsNullOrEmpty(command)) return;

            // Each line fills the dimming rectangles from slot 0 again.
            blackBgIndex = 0;

            string[] cmd = command.Split(new string[] { "\t" }, StringSplitOptions.None);
            for (int i = 0; i < cmd.Length; i++)
            {
                // Shows the skip button and drops the rest of the line, so tokens after "skip" are
                // never applied; clear never hides the button again.
                if (cmd[i].Equals("skip"))//跳过指令
                {
                    skipBtn.SetActive(true);
                    return;
                }
                else if (cmd[i].Equals("noIOS"))
                {
                    // noIOS skips the whole line when appName is "ios" or "iosBeta" by recursing
                    // into nextCommand. Widgets set by earlier tokens on the line are cleared by
                    // that call, but started loads or Invokes still happen.
                    if (Utility.RentetiaUtility.appName.Equals("ios") || Utility.RentetiaUtility.appName.Equals("iosBeta"))
                    {
                        nextCommand();
                        return;
                    }
                }
                else if (cmd[i].Equals("noAndroid"))
                {
                    // noAndroid skips the line for any appName other than "ios" or "iosBeta".
                    if (!Utility.RentetiaUtility.appName.Equals("ios") && !Utility.RentetiaUtility.appName.Equals("iosBeta"))
                    {
                        nextCommand();
                        return;
                    }
                }
                else if (cmd[i].Equals("noFB"))
                {
                    // noFB skips the line when the login type is LoginByFB.
                    if (MainService.loginType == MainService.LoginType.LoginByFB)
                    {
                        nextCommand();
                        return;
                    }
                }

                // Tokens without ':', including filters that did not skip, split into one field
                // and are ignored below.
                string[] mode = cmd[i].Split(':');
                if (mode.Length > 1)
                {
                    if (mode[0].Equals("blackBG"))
                    {
                        // Format blackBG:x:y:width:height[:alpha]; tokens beyond the number of
                        // slots are dropped.
                        if (blackBgIndex >= blackBG.Length) continue;
                        if (mode.Length < 5) continue;

                        float x, y;
                        int width, height;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y) ||
                            !int.TryParse(mode[3], out width) ||
                            !int.TryParse(mode[4], out height)
                            )
                        {
                            continue;
                        }

                        blackBG[blackBgIndex].transform.localPosition = new Vector3(x, y);
                        blackBG[blackBgIndex].width = width;
                        blackBG[blackBgIndex].height = height;
                        blackBG[blackBgIndex].gameObject.SetActive(true);
                        blackBG[blackBgIndex].ResizeCollider();

                        float alpha = 0;
                        // A custom alpha is read only when there are exactly six fields; five or
                        // seven or more fields use the default 0.66.
                        if (mode.Length == 6)
                        {
                            if (!float.TryParse(mode[5], out alpha))
                            {
                                // On a bad alpha the slot stays shown with its previous alpha and
                                // blackBgIndex is not advanced, so the next blackBG token reuses
                                // the slot.
                                continue;
                            }
                            blackBG[blackBgIndex].alpha = alpha;
                        }
                        else
                        {
                            blackBG[blackBgIndex].alpha = blackAlpha;
                        }

                        blackBgIndex++;
                    }
                    else if (mode[0].Equals("role"))
                    {
                        // Format role:flip-or-other:x:y:sprite[:repeat|move|trans:x2:y2[:flip]];
                        // only the exact word "flip" mirrors the sprite.
                        if (mode.Length < 5) continue;

                        float x, y;
                        if (!float.TryParse(mode[2], out x) || !float.TryParse(mode[3], out y)) continue;

                        bool flip = mode[1].Equals("flip");

                        role.namePrefix = mode[4];
                        UISprite sr = role.GetComponent<UISprite>();
                        if (sr != null)
                        {
                            sr.spriteName = mode[4];
                            sr.flip = (flip) ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                        }

                        // Stays true unless a repeat tween already starts at (x, y); in that case
                        // the running ping-pong is neither restarted nor snapped, so the same
                        // repeat on consecutive lines keeps moving without a jump.
                        bool sameFrom = true;

                        if (roleTweenPos != null)
                        {
                            roleTweenPos.enabled = false;
                            roleTweenPos.onFinished.Clear();
                            roleTweenAlpha.enabled = false;
                            roleTweenAlpha.onFinished.Clear();

                            // Animations need at least eight fields; if x2 or y2 fails to parse,
                            // both tweens stay disabled and the role just stands at (x, y).
                            if (mode.Length >= 8)
                            {
                                if (mode[5].Equals("repeat"))
                                {
                                    float x2, y2;
                                    if (float.TryParse(mode[6], out x2) && float.TryParse(mode[7], out y2))
                                    {
                                        // Compares the tween's previous start point with the new
                                        // one before overwriting it.
                                        sameFrom = !(roleTweenPos.from.Equals(new Vector3(x, y)));
                                        roleTweenPos.enabled = true;
                                        roleTweenPos.from = new Vector3(x, y);
                                        roleTweenPos.to = new Vector3(x2, y2);
                                        roleTweenPos.style = UITweener.Style.PingPong;
                                        if (sameFrom)
                                        {
                                            roleTweenPos.ResetToBeginning();
                                        }
                                        roleTweenPos.PlayForward();
                                    }
                                }
                                else if (mode[5].Equals("move"))
                                {
                                    float x2, y2;
                                    if (float.TryParse(mode[6], out x2) && float.TryParse(mode[7], out y2))
                                    {
                                        // move: the role glides once from (x, y) to (x2, y2) at
                                        // half alpha, then onMoveFinish fades it in and advances,
                                        // so a move line needs no tap.
                                        sr.alpha = 0.5f;

                                        roleTweenPos.enabled = true;
                                        roleTweenPos.from = new Vector3(x, y);
                                        roleTweenPos.to = new Vector3(x2, y2);
                                        roleTweenPos.style = UITweener.Style.Once;
                                        roleTweenPos.SetOnFinished(onMoveFinish);
                                        roleTweenPos.ResetToBeginning();
                                        roleTweenPos.PlayForward();
                                    }
                                }
                                else if (mode[5].Equals("trans"))
                                {
                                    float x2, y2;
                                    if (float.TryParse(mode[6], out x2) && float.TryParse(mode[7], out y2))
                                    {
                                        // trans: the role fades from 1 to 0, and onTransFinish
                                        // then relocates it and fades it back in.
                                        sr.alpha = 1;

                                        roleTweenAlpha.enabled = true;
                                        roleTweenAlpha.from = 1;
                                        roleTweenAlpha.to = 0;
                                        roleTweenAlpha.style = UITweener.Style.Once;
                                        roleTweenAlpha.SetOnFinished(onTransFinish);
                                        roleTweenAlpha.ResetToBeginning();
                                        roleTweenAlpha.PlayForward();
                                        // The position tween is not enabled here; its from and to
                                        // only hold (x2, y2) for onTransFinish to read.
                                        roleTweenPos.from = new Vector3(x2, y2);
                                        roleTweenPos.to = new Vector3(x2, y2);
                                        roleTweenPos.style = UITweener.Style.Once;

                                        if (mode.Length >= 9)
                                        {
                                            // A ninth field of "flip" mirrors the role after the
                                            // fade-out; any other ninth field clears the mirror,
                                            // and with no ninth field the previous value is kept.
                                            transFinishFlip = mode[8].Equals("flip");
                                        }
                                    }
                                }
                            }

                            // Puts the role at its start point before any tween moves it.
                            if (sameFrom) role.transform.localPosition = new Vector3(x, y);
                        }
                        role.gameObject.SetActive(true);
                    }
                    else if (mode[0].Equals("text"))
                    {
                        // Format text:index:x:y:message; only field 4 is used, so a message cannot
                        // contain ':'.
                        if (mode.Length < 5) continue;

                        int textIndex;
                        float x, y;
                        if (!int.TryParse(mode[1], out textIndex) ||
                            !float.TryParse(mode[2], out x) ||
                            !float.TryParse(mode[3], out y))
                        {
                            continue;
                        }

                        if (textIndex >= text.Length) continue;

                        text[textIndex].transform.localPosition = new Vector3(x, y);
                        // A literal backslash-n in the script becomes a real line break.
                        text[textIndex].text = mode[4].Replace("\\n", Environment.NewLine);
                        text[textIndex].gameObject.SetActive(true);
                    }
                    else if (mode[0].Equals("click"))
                    {
                        // Format click:x:y:width:height; sets the tap rectangle that onClick
                        // tests, using the same top-left convention.
                        if (mode.Length < 5) continue;

                        float x, y;
                        int width, height;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y) ||
                            !int.TryParse(mode[3], out width) ||
                            !int.TryParse(mode[4], out height)
                            )
                        {
                            continue;
                        }
                        nextClick.transform.localPosition = new Vector3(x, y);
                        nextClick.width = width;
                        nextClick.height = height;
                        nextClick.gameObject.SetActive(true);

                        if (masks.Length < 4) continue;
                        // Matched as exact strings, so "click:0:0:1560:720" uses one mask over the
                        // whole area instead of building a frame.
                        if (mode[1].Equals("0") && mode[2].Equals("0") && mode[3].Equals("1560") && mode[4].Equals("720"))
                        {
                            masks[0].transform.localPosition = new Vector3(-140, 0);
                            masks[0].width = 1560;
                            masks[0].height = 720;
                            masks[0].gameObject.SetActive(true);
                            masks[0].ResizeCollider();
                        }
                        else
                        {
                            // Builds four blockers around the target. For x=100, y=-200, w=300,
                            // h=150: top band 1560x200, left band from -140 with width 240 and
                            // height 150, right band from x=400 with width 1560-400-140=1020, and
                            // bottom band from y=-350 with height 720-350=370.
                            masks[0].transform.localPosition = new Vector3(-140, 0);
                            masks[0].width = 1560;
                            masks[0].height = (int)(-y);
                            masks[0].gameObject.SetActive(true);
                            masks[0].ResizeCollider();

                            masks[1].transform.localPosition = new Vector3(-140, y);
                            masks[1].width = (int)(x) + 140;
                            masks[1].height = height;
                            masks[1].gameObject.SetActive(true);
                            masks[1].ResizeCollider();

                            int x2 = (int)(x) + width;
                            masks[2].transform.localPosition = new Vector3(x2, y);
                            masks[2].width = 1560 - x2 - 140;
                            masks[2].height = height;
                            masks[2].gameObject.SetActive(true);
                            masks[2].ResizeCollider();

                            int y2 = (int)(y) - height;
                            masks[3].transform.localPosition = new Vector3(-140, y2);
                            masks[3].width = 1560;
                            masks[3].height = 720 + y2;
                            masks[3].gameObject.SetActive(true);
                            masks[3].ResizeCollider();
                        }
                    }
                    else if (mode[0].Equals("hand"))
                    {
                        //prefab Finger\Number
                        if (mode.Length < 4) continue;

                        float x, y;
                        if (!float.TryParse(mode[2], out x) ||
                            !float.TryParse(mode[3], out y))
                        {
                            continue;
                        }

                        m_UIFingerWaveEff.gameObject.SetActive(true);
                        m_UIFingerWaveEff.transform.localPosition = new Vector3(x, y);
                        m_UIFingerWaveEff.Reset();
                        if (mode[1].Equals("up"))
                        {
                            // The rotation sets which way the finger points; "down" is the
                            // unrotated pose.
                            m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -180);
                        }
                        else if (mode[1].Equals("down"))
                        {
                            m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        else if (mode[1].Equals("right"))
                        {
                            m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -270);
                        }
                        else if (mode[1].Equals("left"))
                        {
                            m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -90);
                        }
                    }
                    else if (mode[0].Equals("tip"))
                    {
                        //prefab Tip\TipPoint
                        if (mode.Length < 3) continue;

                        float x, y;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y))
                        {
                            continue;
                        }

                        tip.transform.localPosition = new Vector3(x, y);
                        tip.gameObject.SetActive(true);
                    }
                    else if (mode[0].Equals("sqMask"))
                    {
                        //prefab Mask\SquareMask
                        if (mode.Length < 3) continue;

                        float x, y;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y))
                        {
                            continue;
                        }

                        float width = 0;
                        float height = 0;
                        if (mode.Length >= 4)
                        {
                            // A failed parse leaves the target at 0, so the mask shrinks all the
                            // way down.
                            bool tryParse = float.TryParse(mode[3], out sqTargetSize);
                            if (mode.Length >= 6)
                            {
                                tryParse = float.TryParse(mode[4], out width);
                                tryParse = float.TryParse(mode[5], out height);
                            }
                            // Checks the last field, so "sqMask:x:y:0.5:autoNext" works with width
                            // and height left at 0.
                            sqAutoNext = mode[mode.Length - 1].Equals("autoNext");
                        }

                        sqMask.Position_X = x;
                        sqMask.Position_Y = y;
                        sqMask.Scale_X = width;
                        sqMask.Scale_Y = height;
                        // Starts large at 2 so Update animates it closing onto the target.
                        sqMask._Size = 2f;

                        sqMask.gameObject.SetActive(true);
                    }
                    else if (mode[0].Equals("circleMask"))
                    {
                        //prefab Mask\CircleMask
                        if (mode.Length < 3) continue;

                        float x, y;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y))
                        {
                            continue;
                        }

                        if (mode.Length >= 4)
                        {
                            bool tryParse = float.TryParse(mode[3], out circleTargetSize);
                            circleAutoNext = mode[mode.Length - 1].Equals("autoNext");
                        }

                        circleMask.Position_X = x;
                        circleMask.Position_Y = y;
                        circleMask._Size = 1f;

                        circleMask.gameObject.SetActive(true);
                    }
                    else if (mode[0].Equals("whiteBG"))
                    {
                        // Format whiteBG:x:y:width:height[:hasCollide | :BlackAlpha:alpha]; both
                        // options use field 5, so they cannot be combined.
                        if (mode.Length < 5) continue;

                        float x, y;
                        int width, height;
                        if (!float.TryParse(mode[1], out x) ||
                            !float.TryParse(mode[2], out y) ||
                            !int.TryParse(mode[3], out width) ||
                            !int.TryParse(mode[4], out height)
                            )
                        {
                            continue;
                        }

                        whiteBG.transform.localPosition = new Vector3(x, y);
                        whiteBG.width = width;
                        whiteBG.height = height;

                        BoxCollider col = whiteBG.GetComponent<BoxCollider>();
                        if (col != null)
                        {
                            // The collider is enabled only for "hasCollide", so by default taps
                            // pass through the highlight.
                            col.enabled = (mode.Length >= 6 && mode[5].Equals("hasCollide"));
                        }

                        bool modeState = false;
                        float modeBlackAlpha = blackAlpha;
                        modeState = (mode.Length >= 6 && mode[5].Equals("BlackAlpha"));
                        if (modeState)
                        {
                            // On a bad alpha the token stops here, leaving the highlight and its
                            // frame hidden for this line.
                            if (!float.TryParse(mode[6], out modeBlackAlpha))
                            {
                                continue;
                            }
                        }

                        whiteBG.gameObject.SetActive(true);
                        whiteBG.ResizeCollider();

                        // Frames the highlight with blackBG slots 0 to 3 using the same geometry
                        // as the click directive; blackBgIndex is not advanced, so a later blackBG
                        // token on the line overwrites slot 0.
                        if (blackBG.Length < 4) continue;

                        blackBG[0].transform.localPosition = new Vector3(-140, 0);
                        blackBG[0].width = 1560;
                        blackBG[0].height = (int)(-y);
                        blackBG[0].gameObject.SetActive(true);
                        blackBG[0].ResizeCollider();

                        blackBG[1].transform.localPosition = new Vector3(-140, y);
                        blackBG[1].width = (int)(x) + 140;
                        blackBG[1].height = height;
                        blackBG[1].gameObject.SetActive(true);
                        blackBG[1].ResizeCollider();

                        int x2 = (int)(x) + width;
                        blackBG[2].transform.localPosition = new Vector3(x2, y);
                        blackBG[2].width = 1560 - x2 - 140;
                        blackBG[2].height = height;
                        blackBG[2].gameObject.SetActive(true);
                        blackBG[2].ResizeCollider();

                        int y2 = (int)(y) - height;
                        blackBG[3].transform.localPosition = new Vector3(-140, y2);
                        blackBG[3].width = 1560;
                        blackBG[3].height = 720 + y2;
                        blackBG[3].gameObject.SetActive(true);
                        blackBG[3].ResizeCollider();

                        if (modeState)
                        {
                            blackBG[0].alpha = modeBlackAlpha;
                            blackBG[1].alpha = modeBlackAlpha;
                            blackBG[2].alpha = modeBlackAlpha;
                            blackBG[3].alpha = modeBlackAlpha;
                        }
                        else
                        {
                            blackBG[0].alpha = blackAlpha;
                            blackBG[1].alpha = blackAlpha;
                            blackBG[2].alpha = blackAlpha;
                            blackBG[3].alpha = blackAlpha;
                        }

                    }
                    else if (mode[0].Equals("WaitIntoGameView"))     //使遊戲教學能夠正常執行
                    {
                        // Calls WaitIntoGameView by name after 0.5 seconds; that method advances
                        // the script when it succeeds.
                        Invoke("WaitIntoGameView", 0.5f);
                    }
                    else if (mode[0].Equals("ClickGameInfo"))        //開啟遊戲說明
                    {
                        // Loads the help bundle named from the zero-padded ID, for example 45
                        // gives "Game45Help" and 5 would give "Game05Help"; the script advances
                        // only when the help is closed.
                        bool success = Public.BundleLoader.Create("Game" + m_GameID.ToString("D2") + "Help", onHelpLoaded);
                    }
                    else if (mode[0].Equals("GetGameItemCard"))      //獲得遊戲道具卡
                    {
                        // The card number is read from field 2, and field 1 is not used; the line
                        // advances when the add-item panel's fade finishes.
                        cardNumber = int.Parse(mode[2]);
                        bool success = Public.BundleLoader.Create("PanelAddItem", OnAddItemPanelLoaded, false, false);           //獲得遊戲獎勵道具卡
                    }
                    else if (mode[0].Equals("OpenItemPanel"))        //打開遊戲道具卡框
                    {
                        // The item panel advances the script itself once it has loaded.
                        bool success = Public.BundleLoader.Create("PanelItems", onPanelItemsLoaded);
                    }
                    else if (mode[0].Equals("UseGameItemCard"))      //使用遊戲道具卡
                    {
                        // Needs ItemPanel from an earlier OpenItemPanel line.
                        ItemPanel.onClickUse();
                    }
                    else if (mode[0].Equals("SpinToPlayGame"))       //轉動遊戲和指定道具卡
                    {
                        // Format SpinToPlayGame:gameID:cardID; use -1 as cardID for no card
                        // message.
                        SpinToPlayGame(int.Parse(mode[1]), int.Parse(mode[2]));
                    }
                }
            }
        }

        /// <summary>
        /// Second half of a move: fades the role from 0.5 to 1 and then advances.
        /// </summary>
        void onMoveFinish()
        {
            roleTweenAlpha.enabled = true;
            roleTweenAlpha.from = 0.5f;
            roleTweenAlpha.to = 1;
            roleTweenAlpha.style = UITweener.Style.Once;
            roleTweenAlpha.SetOnFinished(nextCommand);
            roleTweenAlpha.ResetToBeginning();
            roleTweenAlpha.PlayForward();
        }

        /// <summary>
        /// Set as the finish callback of the trans fade-out. Because SetOnFinished is not replaced
        /// before the fade-in, this method runs twice: first with to = 0 to flip, relocate and fade
        /// in, then with to = 1 to advance.
        /// </summary>
        void onTransFinish()
        {
            if (roleTweenAlpha.to >= 1)
            {
                //使用role tween的结束来触发下一步操作，目前仅在下一命令执行为role（主持人）时调用
                nextCommand();
                return;
            }

            UISprite sr = role.GetComponent<UISprite>();
            if (sr != null)
            {
                sr.flip = (transFinishFlip) ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                // sr is on the role object, so this moves the role itself to the point stored by
                // the trans directive.
                sr.transform.localPosition = roleTweenPos.to;
            }

            roleTweenAlpha.enabled = true;
            roleTweenAlpha.from = 0;
            roleTweenAlpha.to = 1;
            roleTweenAlpha.style = UITweener.Style.Once;
            roleTweenAlpha.ResetToBeginning();
            roleTweenAlpha.PlayForward();
        }

        /// <summary>
        /// Hooks the lobby back button, finds the game's control manager and subscribes
        /// RunScoreEnd, then advances. nextCommand runs inside the try, so errors from the next
        /// line's directives are also handled by the catch.
        /// </summary>
        private void WaitIntoGameView()
        {
            //监听返回大廳按鈕
            UIEventListener.Get(XMain.instance.lobby.basicInfo.btnBack).onClick += ClickExit;

            //监听返回是否完成,無法就跳過亂點教學
            try
            {
                m_CGameControlMgr = m_GameFramework.gameInstance.GetComponentInChildren<Public.CGameControlMgr>();
                m_CGameControlMgr.onRunScoreEnd.Add(new EventDelegate(RunScoreEnd));
                nextCommand();
            }
            catch (Exception err)
            {
                // Before the message box, the small avatar frame is shown again and the white
                // layer removed.
                UIMsgBox.setPanel(true);                                            // 開啟小的頭像框
                whiteBG.gameObject.SetActive(false);
                // OK leads to GameDemoErrorToLeaveGame and Cancel to GameDemoErrorToSkipGameDemo.
                UIMsgBox.TeachShow("遊戲館新手教學執行發生錯誤！\n點擊確定回到桌面開啟星城重新進入\n點擊取消回到遊戲大廳跳過新手教學"
                    , GameDemoErrorToLeaveGame, GameDemoErrorToSkipGameDemo, MsgBoxType.MsgBoxType_OkCancel);
                // The report includes the game ID that Show stored and whether the control manager
                // was found.
                ErrorReport.SendDebugLog("WaitIntoGameView, ", "GameDemoTeach Error:  " + err.ToString(), "GameID: " + PlayerPrefs.GetString("GameDemoTeach") + ", m_CGameControlMgr Null State: " + (m_CGameControlMgr == null), null);
            }
        }

        private void GameDemoErrorToLeaveGame(GameObject go)
        {
            // Quits the whole application.
            Application.Quit();
        }

        private void GameDemoErrorToSkipGameDemo(GameObject go)
        {

            // Skip path: removes the item panel reference from the lobby and destroys this object,
            // which runs OnDestroy's cleanup.
            if(ItemPanel != null)
            {
                DestroyImmediate(ItemPanel);
            }     
            XMain.instance.lobby.panelItems = null;

            Destroy(this.gameObject);
            // The destroy above takes effect at the end of the frame, but the global reference is
            // cleared immediately.
            XMain.instance.GameDemo = null;        

        }

        private void onHelpLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // Parents the help under the control manager, so WaitIntoGameView must have succeeded
            // earlier.
            go.transform.parent = m_CGameControlMgr.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            Public.GameHelp comp = go.GetComponent<Public.GameHelp>();
            if (comp == null)
            {
                return;
            }

            // All three buttons share one handler, which tells them apart by object name.
            comp.onClickLeft = OnBtnHelpClick;
            comp.onClickRight = OnBtnHelpClick;
            comp.onClickClose = OnBtnHelpClick;
        }

        private void OnBtnHelpClick(GameObject button)
        {
            // Only closing advances the script; paging left or right just plays a sound.
            switch (button.name)
            {
                case "BtnClose":
                    m_CGameControlMgr.PlaySoundCloseInfo();
                    nextCommand();
                    break;
                case "BtnLeft":
                case "BtnRight":
                    m_CGameControlMgr.PlaySoundOpenInfo();
                    break;
            }
        }

        private void OnAddItemPanelLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            //離開大廳檢查
            if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.functionPanel == null)
            {
                GameObject.Destroy(go);
                return;
            }

            //加个检查取出脚本
            AddItemPanel panel = go.GetComponent<AddItemPanel>();
            if (panel == null)
            {
                GameObject.Destroy(go);
                return;
            }

            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            // The card reveal's alpha tween finish advances the script through CardShowFinished.
            panel.tweenerAlpha.onFinished.Add(new EventDelegate(CardShowFinished));
            // Shows the card number taken from the last GetGameItemCard line.
            panel.show(cardNumber);
        }
        private void CardShowFinished()
        {
            nextCommand();
        }

        /// <summary>
        /// 打开道具卡面板
        /// </summary>
        /// <param name="go"></param>
        private void onPanelItemsLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            // Registered as the lobby's item panel so other lobby code sees it; the skip and exit
            // paths clear this registration.
            XMain.instance.lobby.panelItems = go;

            ItemPanel = go.GetComponent<ItemPanel>();
            go.gameObject.SetActive(false);

            XMain.instance.lobby.panelMask.enabled = true;
            XMain.instance.lobby.panelItems.SetActive(true);

            ItemPanel.Show();
            // Fills the panel for the tutorial using the card number from an earlier
            // GetGameItemCard line.
            ItemPanel.refreshUI_GameDemo(cardNumber);
            // Ending the panel advances the script; OnDestroy removes this handler.
            ItemPanel.onPanelEnd += new ItemPanel.VoidDelegate(hideEndPanel);

            // Advances right away, so the next line is shown while the panel is open.
            nextCommand();
        }

        private void hideEndPanel()
        {
            nextCommand();
        }

        //狀態切換、生產選項(道具卡)
        private void SpinToPlayGame(int GameID, int CardID)
        {
            if (ItemPanel != null)
            {
                //切換
                XMain.instance.lobby.launchBar.switchItem(ItemPanel.gameObject);

                if (GameID == 17)
                {
                    GameRoot comp = m_GameFramework.gameInstance.GetComponent<GameRoot>();
                    if(comp != null)
                    {
                        comp.OnClickSpin();
                    }                    
                }
                else if (GameID == 45)
                {
                    GameControler comp = m_GameFramework.gameInstance.GetComponent<GameControler>();
                    if (comp != null)
                    {
                        comp.buttonAct();
                    }
                }
                else if (GameID == 61)
                {
                    Game61Main comp = m_GameFramework.gameInstance.GetComponent<Game61Main>();
                    if (comp != null)
                    {
                        comp.OnBtnPlayClick();
                    }
                }
            }

            //道具卡獲取提示
            if (CardID != -1)
            {
                //取得道具卡資訊拼裝顯示訊息
                ItemInfo info = ItemInfo.getItemInfo(CardID);
                if (info != null)
                {
                    // The message is shown only for cards limited to certain games or for
                    // up-cards.
                    if (info.limitGames.Count > 0 || ItemInfo.isUpCard(CardID))
                    {
                        // The literal placeholder "itemName" in system message 21221 is replaced
                        // with the card's name.
                        string msg = Utility.RentetiaUtility.GetSystemMsg(21221).Replace("itemName", info.itemName);
                        XMain.instance.ShowInstantMsg(msg);
                    }
                }
            }

        }


        /// <summary>
        /// Passes a fixed byte message to the game instance's NetworkHandle for game IDs 45, 54, 61
        /// or 17 and does nothing for other IDs. Each call builds a new array, because it is passed
        /// by ref.
        /// </summary>
        public void SpinToPlayGame()
        {
            if (m_GameID == 45)     //西線無戰事
            {
                //轉動(1/3拉霸)
                byte[] GameControler_MessageHandler_ByteArray = new byte[] { 20, 0, 0, 117, 48, 0, 0, 0, 100, 0, 101, 86, 32, 20, 96, 67, 54, 67, 48, 1, 1, 1, 1, 1, 1, 1, 1, 86, 101, 86, 33, 20, 96, 67, 54, 67, 48, 13, 1, 1, 1, 1, 1, 1, 1, 80, 5, 80, 33, 20, 0, 67, 53, 67, 48, 1, 5, 4, 8, 1, 1, 1, 1, 84, 101, 84, 33, 20, 82, 67, 53, 67, 48, 1, 3, 17, 1, 1, 1, 1, 1, 83, 101, 85, 33, 20, 82, 35, 53, 99, 48, 1, 4, 1, 1, 1, 1, 1, 1 };
                m_GameFramework.gameInstance.NetworkHandle(ref GameControler_MessageHandler_ByteArray);
            }
            else if(m_GameID == 54)     //劍俠料理人2
            {
                //轉動(劍俠50倍)
                byte[] GameControler_MessageHandler_ByteArray = new byte[23] { 20, 2, 165, 121, 109, 0, 0, 1, 134, 20, 34, 119, 120, 72, 86, 118, 43, 183, 96, 85, 35, 55, 18 };
                m_GameFramework.gameInstance.NetworkHandle(ref GameControler_MessageHandler_ByteArray);
            }
            else if(m_GameID == 61)      //喋血街頭
            {
                //播放book
                byte[] Game61Main_MessageHandler_Bytes = new byte[] { 20, 85, 27, 212, 29, 0, 0, 0, 100, 89, 69, 120, 153, 83, 137, 116, 103, 72, 137, 22, 135, 152, 97, 100, 67, 136, 23, 137, 86, 147, 147, 114, 85, 82, 153, 151, 34, 120, 67, 7, 59, 49, 53, 15, 14, 13, 6, 0 };
                m_GameFramework.gameInstance.NetworkHandle(ref Game61Main_MessageHandler_Bytes);
            }
            else if(m_GameID == 17)     //宇宙奇航
            {
                //取得獎勵, 不會消耗顯示, 並且停留在已選擇道具卡狀態
                byte[] GameRoot_MessageHandler_Bytes = new byte[23] { 20, 28, 167, 148, 39, 0, 0, 0, 100, 146, 37, 5, 5, 82, 16, 145, 153, 34, 67, 18, 34, 4, 255 };
                m_GameFramework.gameInstance.NetworkHandle(ref GameRoot_MessageHandler_Bytes);
            }

        }

        /// <summary>
        /// 通知Running結束
        /// </summary>
        private void RunScoreEnd()
        {
            nextCommand();
        }


        /// <summary>
        /// 教學時點選返回鍵的機制
        /// </summary>
        /// <param name="go"></param>
        private void ClickExit(GameObject go)
        {
            if (m_GameFramework.gameInstance.gameObject.activeInHierarchy)
            {
                m_GameFramework.onClickNotKeepMachine_Demo();
                nextCommand();
            }
            else if (m_GameFramework.machineSelector.gameObject.activeInHierarchy)
            {
                if (ItemPanel != null)
                {
                    UnityEngine.Object.DestroyImmediate(ItemPanel);
                    XMain.instance.lobby.panelItems = null;
                }
                Destroy(this.gameObject);
                XMain.instance.GameDemo = null;
            }

        }
    }
}

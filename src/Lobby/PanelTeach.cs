/*
 * Runs a scripted tutorial overlay. Show picks one TextAsset from settings by index and splits its
 * text into lines queued in commands. Each call to nextCommand clears the overlay and applies the
 * next line's tab-separated, colon-separated tokens to the backgrounds, labels, role sprite,
 * finger effect, click area and two shrinking focus masks. The player advances by touching inside
 * nextClick, or a line advances itself when a mask with autoNext finishes shrinking or a role move
 * or trans animation ends. An empty line or running out of lines calls close, which reports
 * through TeachMgr or loads a demo scene, then destroys the object so that OnDestroy restores what
 * nextCommand changed; TeachTip separately shows a sprite according to TeachMgr.isTeach and hooks
 * a click handler on a chosen object.
 */
namespace Lobby
{
    using Public;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using UniRx;
    using System.Linq;
    using Utility;

    public class PanelTeach : MonoBehaviour
    {
        /// <summary>
        /// Pending script lines, consumed from the front by nextCommand; Show appends without
        /// clearing, so lines left from an earlier Show would run first.
        /// </summary>
        [SerializeField]
        private List<string> commands = new List<string>();
        /// <summary>
        /// Index into settings chosen by Show; it is also passed to TeachMgr.finishTeach and
        /// compared with fixed values to pick special cases in nextCommand and close.
        /// </summary>
        [SerializeField]
        private int teachIndex;
        /// <summary>
        /// Next free slot in blackBG for blackBG tokens; reset to 0 for every line so each line
        /// fills the array from the start, and blackBG tokens beyond the array length are skipped.
        /// </summary>
        [SerializeField]
        private int blackBgIndex;
        /// <summary>
        /// Set once a qualifying line hides the message box panel and the other tutorial panels;
        /// OnDestroy undoes those changes only when it is true, and nextCommand plays transTween
        /// only when it is true.
        /// </summary>
        [SerializeField]
        private bool isHideMsgBox;
        /// <summary>
        /// Mask sizes at which Update stops shrinking; clear resets both to 0 for each line, so a
        /// mask token without a parsable size shrinks all the way to 0.
        /// </summary>
        [SerializeField]
        private float circleTargetSize;
        [SerializeField]
        private float sqTargetSize;
        /// <summary>
        /// When true, the matching mask hides itself and advances to the next line as soon as it
        /// reaches its target size.
        /// </summary>
        [SerializeField]
        private bool circleAutoNext;
        [SerializeField]
        private bool sqAutoNext;
        /// <summary>
        /// Flip applied to the role when the second half of a trans animation starts, taken from
        /// the ninth part of the role token.
        /// </summary>
        [SerializeField]
        private bool transFinishFlip;
        /// <summary>
        /// Position of the lobby news panel saved before it is moved to (-1280, 1280), so OnDestroy
        /// can put it back.
        /// </summary>
        [SerializeField]
        private UnityEngine.Vector3 panelNewsOldPos = UnityEngine.Vector3.zero;
        /// <summary>
        /// One script per teach index; Show reads settings[teachIndex].text.
        /// </summary>
        public TextAsset[] settings;
        public TextAsset[] settings_IOS;
        public UIWidget[] blackBG;
        public UILabel[] text;
        public UIFingerWaveEff m_UIFingerWaveEff;
        public UISprite tip;
        public UIWidget nextClick;
        public UISpriteAnimation role;
        public TweenAlpha transTween;
        public UIWidget[] masks;
        public TweenPosition roleTweenPos;
        public TweenAlpha roleTweenAlpha;
        public FucusSquareMask sqMask;
        public FucusCircleMask circleMask;
        public UIWidget whiteBG;
        public GameObject skipBtn;

        /// <summary>
        /// Starts with the transition and skip button hidden and the overlay cleared, then listens
        /// to every NGUI click; OnDestroy removes the same handler.
        /// </summary>
        void Start()
        {
            this.transTween.gameObject.SetActive(false);
            this.skipBtn.SetActive(false);
            this.clear();
            UICamera.onClick += this.onClick;
        }


        /// <summary>
        /// Advances the script when the first touch lands inside the active nextClick rectangle.
        /// Touches are ignored while either mask is still shrinking, while transTween's object is
        /// active, when there is no touch, and while a message box is shown.
        /// </summary>
        private void onClick(GameObject go)
        {
            if (this.sqMask != null)
            {
                if (this.sqMask.gameObject.activeSelf)
                {
                    if (this.sqMask._Size > this.sqTargetSize)
                    {
                        return;
                    }
                }
            }
            if (this.circleMask != null)
            {
                if (this.circleMask.gameObject.activeSelf)
                {
                    if (this.circleMask._Size > this.circleTargetSize)
                    {
                        return;
                    }
                }
            }
            if (this.transTween.gameObject.activeSelf)
            {
                return;
            }
            // Only touches count: with mouse input touchCount is 0, so no click advances the
            // script.
            if (Input.touchCount <= 0)
            {
                return;
            }
            if (this.nextClick == null)
            {
                return;
            }
            if (UICamera.mainCamera == null)
            {
                return;
            }
            if (UIMsgBox.IsShow() == true)
            {
                return;
            }
            // The touch is mapped into this panel's local space so it can be compared with
            // nextClick's local position and size.
            UnityEngine.Vector3 worldPoint = UICamera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);//transfer to world point
            UnityEngine.Vector3 localPoint = base.transform.worldToLocalMatrix.MultiplyPoint3x4(worldPoint);//transfer to local point

            // nextClick's position is read as its top-left corner: the rectangle spans x to
            // x+width and y down to y-height, with the borders excluded. For nextClick at (100,
            // -200) sized 300 by 80, a touch at local (250, -240) passes all four checks and calls
            // nextCommand.
            if (this.nextClick.gameObject.activeSelf)
            {
                if (localPoint.x > (this.nextClick.transform.localPosition.x))
                {
                    if (localPoint.x < (this.nextClick.transform.localPosition.x + this.nextClick.width))
                    {
                        if (localPoint.y < this.nextClick.transform.localPosition.y)
                        {
                            if (localPoint.y > (this.nextClick.transform.localPosition.y - this.nextClick.height))
                            {
                                this.nextCommand();
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Shrinks the active mask by a fixed step each frame until it reaches its target. Only one
        /// mask moves per frame, because the square branch returns while it is still shrinking.
        /// </summary>
        void Update()
        {//套入遮罩縮放
            //公用遮罩處理-------------------------------------------------
            if (this.sqMask != null)
            {
                if (this.sqMask.gameObject.activeSelf)
                {
                    if (this.sqMask._Size > this.sqTargetSize)
                    {
                        // The square mask starts at 2.00 and loses 0.10 per frame, so a target of
                        // 0.5 is reached after about 15 frames; the last step is clamped to the
                        // exact target.
                        this.sqMask._Size -= 0.10f;
                        if (this.sqMask._Size <= this.sqTargetSize)
                        {
                            this.sqMask._Size = this.sqTargetSize;
                            if (this.sqAutoNext == true)
                            {
                                this.sqMask.gameObject.SetActive(false);
                                // autoNext lines advance without a touch once the shrink is done.
                                this.nextCommand();
                            }
                        }
                        return;
                    }
                }
            }
            if (this.circleMask != null)
            {
                if (this.circleMask.gameObject.activeSelf)
                {
                    if (this.circleMask._Size > this.circleTargetSize)
                    {
                        // The circle mask starts at 1.00 and loses 0.05 per frame, so a target of
                        // 0.3 is reached after about 14 frames.
                        this.circleMask._Size -= 0.05f;
                        if (this.circleMask._Size <= this.circleTargetSize)
                        {
                            this.circleMask._Size = this.circleTargetSize;
                            if (this.circleAutoNext == true)
                            {
                                this.circleMask.gameObject.SetActive(false);
                                this.nextCommand();
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the effects of the qualifying line only if they were applied: it shows the
        /// message box panel again, reactivates the other tutorial panels and restores the news
        /// panel position. The click handler is always removed, so later clicks do not reach a
        /// destroyed panel.
        /// </summary>
        void OnDestroy()
        {
            if (this.isHideMsgBox == true)
            {
                UIMsgBox.setPanel(true);
                this.SetOtherTeaches(false);
                // XMain and its lobby may already be gone during shutdown, so each link is checked
                // before the position is restored.
                if (XMain.isDestroy == false)
                {
                    if (XMain.instance.lobby != null)
                    {
                        if (XMain.instance.lobby.panelNews != null)
                        {
                            XMain.instance.lobby.panelNews.transform.localPosition = this.panelNewsOldPos;
                        }
                    }
                }
            }
            UICamera.onClick -= this.onClick;
        }

        /// <summary>
        /// Hides every overlay element and resets the mask targets and autoNext flags, so each
        /// script line starts from an empty overlay and shows only what its own tokens turn on. The
        /// role sprite, skip button and transTween are not touched here, so they carry over between
        /// lines.
        /// </summary>
        private void clear()
        {
            for (int i = 0; i < this.blackBG.Length; i++)
            {
                this.blackBG[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.text.Length; i++)
            {
                this.text[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.masks.Length; i++)
            {
                this.masks[i].gameObject.SetActive(false);
            }
            this.m_UIFingerWaveEff.gameObject.SetActive(false);
            this.tip.gameObject.SetActive(false);
            this.nextClick.gameObject.SetActive(false);
            this.roleTweenAlpha.enabled = false;
            this.roleTweenPos.enabled = false;
            this.sqMask.gameObject.SetActive(false);
            this.circleMask.gameObject.SetActive(false);
            this.circleTargetSize = 0;
            this.sqTargetSize = 0;
            this.circleAutoNext = false;
            this.sqAutoNext = false;
            this.whiteBG.gameObject.SetActive(false);
        }

        /// <summary>
        /// Loads the script for a_teachIndex and runs its first line. An index out of range or a
        /// missing asset closes the panel at once, passing true to close.
        /// </summary>
        public void Show(int a_teachIndex)
        {
            this.teachIndex = a_teachIndex;
            if (this.teachIndex < 0 || this.teachIndex >= this.settings.Length || this.settings[this.teachIndex] == null)
            {
                this.close(this.teachIndex < 0 || this.teachIndex >= this.settings.Length || this.settings[this.teachIndex] == null);
                return;
            }
            // Both CRLF and LF line endings are accepted. StringSplitOptions.None keeps empty
            // lines, and nextCommand treats an empty line as the end of the script, so a blank
            // line or trailing newline ends the teach at that point.
            this.commands.AddRange(this.settings[this.teachIndex].text.Split(new string[]{"\r\n", "\n"}, StringSplitOptions.None));
            this.nextCommand();
        }

        /// <summary>
        /// Hiding transTween's object is what lets onClick accept touches again after a line
        /// change.
        /// </summary>
        public void onEndTransTween()
        {
            this.transTween.gameObject.SetActive(false);
        }

        /// <summary>
        /// Activates or deactivates every other PanelTeach under the lobby's function panel,
        /// including inactive ones. It does nothing when XMain is being destroyed or when the lobby
        /// or its function panel is missing.
        /// </summary>
        public void SetOtherTeaches(bool a_hide)
        {
            if (XMain.isDestroy == true)
            {
                return;
            }
            if (XMain.instance.lobby == null)
            {
                return;
            }
            if (XMain.instance.lobby.functionPanel == null)
            {
                return;
            }
            PanelTeach[] teaches = XMain.instance.lobby.functionPanel.GetComponentsInChildren<PanelTeach>(true);
            for (int i = 0; i < teaches.Length; i++)
            {
                if (teaches[i] != this)
                {
                    teaches[i].gameObject.SetActive(!a_hide);
                }
            }
        }

        /// <summary>
        /// Consumes the first queued line and applies it. The line is split on tabs into tokens,
        /// and each token is split on colons into a keyword followed by its arguments. A token with
        /// an unknown keyword, too few parts or unparsable numbers is skipped without stopping the
        /// rest of the line.
        /// </summary>
        public void nextCommand()
        {
            this.clear();
            // No more lines and a blank line both end the tutorial with close(false).
            if (this.commands.Count == 0)
            {
                this.close(false);
                return;
            }
            string line = this.commands[0].Trim();
            this.commands.RemoveAt(0);
            if (string.IsNullOrEmpty(line))
            {
                this.close(false);
                return;
            }
            this.blackBgIndex = 0;
            string[] tokens = line.Split(new string[]
            {
                '\t'.ToString()
            }, StringSplitOptions.None);
            // For teachIndex 15, the panel's depth is set to 50 when XMain.isInGame(2) is true.
            if (teachIndex == 15)
            {
                if (XMain.instance.isInGame(2) == true)
                {
                    UIPanel uipanel = GetComponent<UIPanel>();
                    uipanel.depth = 50;
                }
            }
            for (int i = 0; i < tokens.Length; i++)
            {
                // skip and noskip only toggle the skip button and then return, so any later tokens
                // on the same line are ignored and transTween is not replayed for that line.
                if (tokens[i].Equals("skip"))
                {
                    this.skipBtn.SetActive(true);
                    return;
                }
                if (tokens[i].Equals("noskip"))
                {
                    this.skipBtn.SetActive(false);
                    return;
                }
                // On the first token processed, for teach indexes other than 15 to 18, the message
                // box panel and the other tutorial panels are hidden, and the news panel's
                // position is saved before it is moved to (-1280, 1280). isHideMsgBox makes this
                // happen at most once per panel.
                if (this.teachIndex != 15 &&
                    this.teachIndex != 16 &&
                    this.teachIndex != 17 &&
                    this.teachIndex != 18 &&
                    this.isHideMsgBox == false)
                {
                    UIMsgBox.setPanel(false);
                    this.isHideMsgBox = true;
                    this.SetOtherTeaches(true);
                    if (XMain.isDestroy == false)
                    {
                        if (XMain.instance.lobby != null)
                        {
                            if (XMain.instance.lobby.panelNews != null)
                            {
                                this.panelNewsOldPos = XMain.instance.lobby.panelNews.transform.localPosition;
                                XMain.instance.lobby.panelNews.transform.localPosition = new Vector3(-1280, 1280);
                            }
                        }
                       
                    }
                }
                // Platform and login filters drop the whole line by recursing into nextCommand,
                // which clears anything the earlier tokens already showed and runs the following
                // line instead. For example, when appName is ios or iosBeta, a line holding noIOS
                // is skipped.
                if (tokens[i].Equals("noIOS"))
                {
                    if (Utility.RentetiaUtility.appName.Equals("ios") || Utility.RentetiaUtility.appName.Equals("iosBeta"))
                    {
                        nextCommand();
                        return;
                    }
                }
                if (tokens[i].Equals("noAndroid"))
                {
                    if (!Utility.RentetiaUtility.appName.Equals("ios") && !Utility.RentetiaUtility.appName.Equals("iosBeta"))
                    {
                        nextCommand();
                        return;
                    }
                }
                if (tokens[i].Equals("noFB"))
                {
                    if(MainService.loginType == MainService.LoginType.LoginByFB)
                    {
                        nextCommand();
                        return;
                    }
                }
                // A token with no colon has only one part and is ignored by the keyword handling
                // below.
                string[] parts = tokens[i].Split(new char[]
                {
                    ':'
                });
                if (parts.Length > 1)
                {
                    // blackBG:x:y:width:height places the next free blackBG widget; ResizeCollider
                    // is called after the size is set so the widget's collider follows the new
                    // width and height.
                    if (parts[0].Equals("blackBG"))
                    {
                        if (blackBgIndex >= this.blackBG.Length)
                        {
                            continue;
                        }

                        if (parts.Length < 5)
                        {
                            continue;
                        }
                        float x;
                        float y;

                        int width;
                        int height;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[3], out width))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[4], out height))
                        {
                            continue;
                        }
                        this.blackBG[blackBgIndex].transform.localPosition = new Vector3(x, y);
                        this.blackBG[blackBgIndex].width = width;
                        this.blackBG[blackBgIndex].height = height;
                        this.blackBG[blackBgIndex].gameObject.SetActive(true);
                        this.blackBG[blackBgIndex].ResizeCollider();
                        blackBgIndex++;
                    }
                    else if (parts[0].Equals("role"))
                    {
                        if (parts.Length < 5)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[2], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[3], out y))
                        {
                            continue;
                        }
                        bool flip = parts[1].Equals("flip");
                        this.role.namePrefix = parts[4];
                        UISprite sprite = this.role.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            sprite.spriteName = parts[4];
                            sprite.flip = (flip ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
                        }
                        bool resetPosition = true;
                        // Earlier tween state and finished callbacks are cleared first, so a
                        // callback set by an earlier line cannot fire for this one.
                        if (this.roleTweenPos != null)
                        {
                            this.roleTweenPos.enabled = false;
                            this.roleTweenPos.onFinished.Clear();
                            this.roleTweenAlpha.enabled = false;
                            this.roleTweenAlpha.onFinished.Clear();
                            if (parts.Length >= 8)
                            {

                                // repeat ping-pongs between (x, y) and (toX, toY). If the previous
                                // line used the same start point, the tween is not reset and the
                                // role is not moved, so the motion continues smoothly across
                                // lines.
                                if (parts[5].Equals("repeat"))
                                {
                                    float toX;
                                    if (float.TryParse(parts[6], out toX))
                                    {
                                        float toY;
                                        if (float.TryParse(parts[7], out toY))
                                        {
                                            resetPosition = !this.roleTweenPos.from.Equals(new Vector3(x, y));
                                            this.roleTweenPos.enabled = true;
                                            this.roleTweenPos.from = new Vector3(x, y);
                                            this.roleTweenPos.to = new Vector3(toX, toY);
                                            this.roleTweenPos.style = UITweener.Style.PingPong;
                                            if (resetPosition)
                                            {
                                                this.roleTweenPos.ResetToBeginning();
                                            }
                                            this.roleTweenPos.PlayForward();
                                        }
                                    }
                                }
                                else if (parts[5].Equals("move"))
                                {
                                    float toX;
                                    float toY;
                                    if (float.TryParse(parts[6], out toX) && float.TryParse(parts[7], out toY))
                                    {
                                        sprite.alpha = 0.5f;
                                        this.roleTweenPos.enabled = true;
                                        this.roleTweenPos.from = new Vector3(x, y);
                                        this.roleTweenPos.to = new Vector3(toX, toY);
                                        this.roleTweenPos.style = UITweener.Style.Once;
                                        this.roleTweenPos.SetOnFinished(onMoveFinish);
                                        this.roleTweenPos.ResetToBeginning();
                                        this.roleTweenPos.PlayForward();
                                    }
                                }
                                else if (parts[5].Equals("trans"))
                                {
                                    float transX;
                                    float transY;
                                    if (float.TryParse(parts[6], out transX) && float.TryParse(parts[7], out transY))
                                    {
                                        sprite.alpha = 1;
                                        this.roleTweenAlpha.enabled = true;
                                        this.roleTweenAlpha.from = 1;
                                        this.roleTweenAlpha.to = 0;
                                        this.roleTweenAlpha.style = UITweener.Style.Once;
                                        this.roleTweenAlpha.SetOnFinished(onTransFinish);
                                        this.roleTweenAlpha.ResetToBeginning();
                                        this.roleTweenAlpha.PlayForward();
                                        this.roleTweenPos.from = new Vector3(transX, transY);
                                        this.roleTweenPos.to = new Vector3(transX, transY);
                                        this.roleTweenPos.style = UITweener.Style.Once;
                                        if (parts.Length >= 9)
                                        {
                                            this.transFinishFlip = parts[8].Equals("flip");
                                        }
                                    }
                                }
                            }
                            // Without a mode, or when a mode's numbers fail to parse, the role
                            // simply appears at (x, y).
                            if (resetPosition)
                            {
                                this.role.transform.localPosition = new Vector3(x, y);
                            }
                        }
                        this.role.gameObject.SetActive(true);
                    }
                    else if (parts[0].Equals("text"))
                    {
                        if (parts.Length < 5)
                        {
                            continue;
                        }
                        int index;
                        if (!int.TryParse(parts[1], out index))
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[2], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[3], out y))
                        {
                            continue;
                        }
                        if (index >= this.text.Length)
                        {
                            continue;
                        }
                        this.text[index].transform.localPosition = new Vector3(x, y);
                        if (parts[4].Contains("GameName"))//遊戲名字
                        {
                            parts[4] = parts[4].Replace("GameName", Utility.RentetiaUtility.GetSystemMsg(2000 + Utility.TeachMgr.GameDemoNum));
                        }
                        this.text[index].text = parts[4].Replace("\\n", Environment.NewLine); ;
                        this.text[index].gameObject.SetActive(true);
                    }
                    else if (parts[0].Equals("click"))
                    {
                        if (parts.Length < 5)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        int width;
                        int height;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[3], out width))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[4], out height))
                        {
                            continue;
                        }
                        this.nextClick.transform.localPosition = new Vector3(x, y);
                        this.nextClick.width = width;
                        this.nextClick.height = height;
                        this.nextClick.gameObject.SetActive(true);
                        if (this.masks.Length < 4)
                        {
                            continue;
                        }
                        // The exact values 0, 0, 1560 and 720 use one full mask instead of four
                        // strips. The comparison is on the raw text, so a value written as 0.0
                        // takes the four-strip path.
                        if (parts[1].Equals("0")
                        && parts[2].Equals("0")
                        && parts[3].Equals("1560")
                        && parts[4].Equals("720"))
                        {
                            this.masks[0].transform.localPosition = new Vector3(-140, 0);
                            this.masks[0].width = 1560;
                            this.masks[0].height = 720;
                            this.masks[0].gameObject.SetActive(true);
                            this.masks[0].ResizeCollider();
                        }
                        else
                        {
                            // Worked example for click:100:-200:300:80. masks[0] at (-140, 0) is
                            // 1560 wide and 200 high, and masks[1] at (-140, -200) is 240 wide and
                            // 80 high. right is 400, so masks[2] at (400, -200) is 1020 wide.
                            // bottom is -280, so masks[3] at (-140, -280) is 1560 wide and 440
                            // high.
                            this.masks[0].transform.localPosition = new Vector3(-140, 0);
                            this.masks[0].width = 1560;
                            this.masks[0].height = (int)(-y);
                            this.masks[0].gameObject.SetActive(true);
                            this.masks[0].ResizeCollider();

                            this.masks[1].transform.localPosition = new Vector3(-140, y);
                            this.masks[1].width = (int)x + 140;
                            this.masks[1].height = (int)height;
                            this.masks[1].gameObject.SetActive(true);
                            this.masks[1].ResizeCollider();

                            int right = (int)x + width;
                            this.masks[2].transform.localPosition = new Vector3(right, y);
                            this.masks[2].width = 1560 - right - 140;
                            this.masks[2].height = height;
                            this.masks[2].gameObject.SetActive(true);
                            this.masks[2].ResizeCollider();

                            int bottom = (int)y - height;
                            this.masks[3].transform.localPosition = new Vector3(-140, bottom);
                            this.masks[3].width = 1560;
                            this.masks[3].height = 720 + bottom;
                            this.masks[3].gameObject.SetActive(true);
                            this.masks[3].ResizeCollider();
                        }
                        
                    }
                    else if (parts[0].Equals("hand"))
                    {
                        if (parts.Length < 4)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[2], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[3], out y))
                        {
                            continue;
                        }
                        this.m_UIFingerWaveEff.gameObject.SetActive(true);
                        this.m_UIFingerWaveEff.transform.localPosition = new Vector3(x, y);
                        this.m_UIFingerWaveEff.Reset();
                        if (parts[1].Equals("up"))
                        {
                            this.m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -180);
                        }
                        else if (parts[1].Equals("down"))
                        {
                            this.m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                        else if (parts[1].Equals("right"))
                        {
                            this.m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -270);
                        }
                        else if (parts[1].Equals("left"))
                        {
                            this.m_UIFingerWaveEff.transform.localEulerAngles = new Vector3(0, 0, -90);
                        }
                    }
                    else if (parts[0].Equals("tip"))
                    {
                        if (parts.Length < 3)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        this.tip.transform.localPosition = new Vector3(x, y);
                        this.tip.gameObject.SetActive(true);
                    }
                    else if (parts[0].Equals("sqMask"))
                    {
                        if (parts.Length < 3)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        float scaleX = 0;
                        float scaleY = 0;
                        if (parts.Length >= 4)
                        {
                            this.sqTargetSize = 0;
                            bool parse = float.TryParse(parts[3], out this.sqTargetSize);
                            if (parts.Length >= 6)
                            {
                                scaleX = 0;
                                parse = float.TryParse(parts[4], out scaleX);
                                scaleY = 0;
                                parse = float.TryParse(parts[5], out scaleY);
                            }
                            this.sqAutoNext = parts[parts.Length - 1].Equals("autoNext");
                        }
                        this.sqMask.Position_X = x;
                        this.sqMask.Position_Y = y;
                        this.sqMask.Scale_X = scaleX;
                        this.sqMask.Scale_Y = scaleY;
                        this.sqMask._Size = 2.00f;
                        this.sqMask.gameObject.SetActive(true);
                    }
                    else if (parts[0].Equals("circleMask"))
                    {
                        if (parts.Length < 3)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        if (parts.Length >= 4)
                        {
                            this.circleTargetSize = 0;
                            bool parse = float.TryParse(parts[3], out this.circleTargetSize);
                            this.circleAutoNext = parts[parts.Length - 1].Equals("autoNext");
                        }
                        this.circleMask.Position_X = x;
                        this.circleMask.Position_Y = y;
                        this.circleMask._Size = 1.00f;
                        this.circleMask.gameObject.SetActive(true);
                    }
                    else if (parts[0].Equals("whiteBG"))
                    {
                        if (parts.Length < 5)
                        {
                            continue;
                        }
                        float x;
                        float y;
                        int width;
                        int height;
                        if (!float.TryParse(parts[1], out x))
                        {
                            continue;
                        }
                        if (!float.TryParse(parts[2], out y))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[3], out width))
                        {
                            continue;
                        }
                        if (!int.TryParse(parts[4], out height))
                        {
                            continue;
                        }
                        this.whiteBG.transform.localPosition = new Vector3(x, y);
                        this.whiteBG.width = width;
                        this.whiteBG.height = height;
                        BoxCollider collider = this.whiteBG.GetComponent<BoxCollider>();
                        if (collider != null)
                        {
                            collider.enabled = (parts.Length >= 6 && parts[5].Equals("hasCollide"));
                        }
                        this.whiteBG.gameObject.SetActive(true);
                        this.whiteBG.ResizeCollider();
                        
                        if (this.blackBG.Length < 4)
                        {
                            continue;
                        }
                        
                        // These fixed slots overwrite whatever earlier blackBG tokens on the same
                        // line placed in slots 0 to 3, and blackBgIndex is not advanced. For
                        // whiteBG:100:-200:300:80, blackBG[0] is 200 high, blackBG[1] is 240 wide,
                        // blackBG[2] at (400, -200) is 1300 wide and blackBG[3] at (-140, -280) is
                        // 440 high.
                        this.blackBG[0].transform.localPosition = new Vector3(-140, 0);
                        this.blackBG[0].width = 1560;
                        this.blackBG[0].height = (int)(-y);
                        this.blackBG[0].gameObject.SetActive(true);
                        this.blackBG[0].ResizeCollider();

                        this.blackBG[1].transform.localPosition = new Vector3(-140, y);
                        this.blackBG[1].width = (int)x + 140;
                        this.blackBG[1].height = height;
                        this.blackBG[1].gameObject.SetActive(true);
                        this.blackBG[1].ResizeCollider();

                        int right = (int)x + width;
                        this.blackBG[2].transform.localPosition = new Vector3(right, y);
                        this.blackBG[2].width = 1560 - right + 140;
                        this.blackBG[2].height = height;
                        this.blackBG[2].gameObject.SetActive(true);
                        this.blackBG[2].ResizeCollider();

                        int bottom = (int)y - height;
                        this.blackBG[3].transform.localPosition = new Vector3(-140, bottom);
                        this.blackBG[3].width = 1560;
                        this.blackBG[3].height = 720 + bottom;
                        this.blackBG[3].gameObject.SetActive(true);
                        this.blackBG[3].ResizeCollider();
                    }
                }
            }
            // After the tokens are applied, a line run while the message box is hidden starts
            // transTween unless it is already active; onClick ignores touches until its object is
            // hidden again.
            if (this.isHideMsgBox == true)
            {
                if (this.transTween.gameObject.activeSelf == true)
                {
                    return;
                }
                this.transTween.gameObject.SetActive(true);
                this.transTween.ResetToBeginning();
                this.transTween.PlayForward();
            }
        }

        /// <summary>
        /// Ends the tutorial and destroys this panel, which runs OnDestroy. For teachIndex 2 with
        /// XMain alive and present, a demo scene is loaded when GameDemoNum is 45, 17 or 61, and
        /// finishTeach is not called; with any other GameDemoNum nothing is loaded or reported.
        /// Otherwise TeachMgr.finishTeach receives the index and the flag passed in.
        /// </summary>
        public void close(bool _isNoThisTeachIndex)
        {
            if (teachIndex == 2 && XMain.isDestroy == false)
            {
                if (XMain.instance != null)
                {
                    if (TeachMgr.GameDemoNum == 45)
                    {
                        bool ret = XMain.instance.LoadSceneWithLoading("Game45_DEMO");
                    }
                    else if (TeachMgr.GameDemoNum == 17)
                    {
                        bool ret = XMain.instance.LoadSceneWithLoading("Evrolia_DEMO");
                    }
                    else if (TeachMgr.GameDemoNum == 61)
                    {
                        bool ret = XMain.instance.LoadSceneWithLoading("Game61_DEMO");
                    }
                }
                else
                    TeachMgr.finishTeach(this.teachIndex, _isNoThisTeachIndex);
            }
            else
                TeachMgr.finishTeach(this.teachIndex, _isNoThisTeachIndex);

            // BundleLoader.Delete is called before DestroyImmediate, while the object still
            // exists.
            BundleLoader.Delete(base.gameObject);
            UnityEngine.Object.DestroyImmediate(base.gameObject);
        }

        /// <summary>
        /// Second half of a role move: the role fades from 0.5 back to full alpha, and nextCommand
        /// runs from the alpha tween's finished callback.
        /// </summary>
        private void onMoveFinish()
        {
            this.roleTweenAlpha.enabled = true;
            this.roleTweenAlpha.from = 0.5f;
            this.roleTweenAlpha.to = 1;
            this.roleTweenAlpha.style = UITweener.Style.Once;
            this.roleTweenAlpha.SetOnFinished(nextCommand);
            this.roleTweenAlpha.ResetToBeginning();
            this.roleTweenAlpha.PlayForward();
        }

        /// <summary>
        /// Runs twice for a trans role. After the fade-out, whose to is 0, it applies
        /// transFinishFlip, moves the role to the stored destination and fades it in. The callback
        /// set in nextCommand stays attached, so when the fade-in ends, with to equal to 1, it
        /// advances the script.
        /// </summary>
        private void onTransFinish()
        {
            if (this.roleTweenAlpha.to >= 1)
            {
                this.nextCommand();
            }
            else
            {
                UISprite component = this.role.GetComponent<UISprite>();
                if (component != null)
                {
                    component.flip = (this.transFinishFlip ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
                    component.transform.localPosition = this.roleTweenPos.to;
                }
                this.roleTweenAlpha.enabled = true;
                this.roleTweenAlpha.from = 0;
                this.roleTweenAlpha.to = 1f;
                this.roleTweenAlpha.style = UITweener.Style.Once;
                this.roleTweenAlpha.ResetToBeginning();
                this.roleTweenAlpha.PlayForward();
            }
        }
    }
    


    /// <summary>
    /// Shows its own UISprite only while TeachMgr.isTeach(teachNumber) is true, and keeps
    /// startTeach subscribed to clickObject's clicks while the sprite is shown.
    /// </summary>
    public class TeachTip : MonoBehaviour
    {
        private UISprite spTip;
        public int teachNumber;
        public GameObject clickObject;
        /// <summary>
        /// Unsubscribes only when the sprite is enabled, which is the same condition under which
        /// checkTip subscribes.
        /// </summary>
        void OnDestroy()
        {
            if (this.clickObject == null)
            {
                return;
            }
            if (this.spTip == null)
            {
                return;
            }
            if (this.spTip.enabled == true)
            {
                UIEventListener.Get(this.clickObject).onClick -= this.startTeach;
            }
        }
        /// <summary>
        /// Looks up the sprite on the first call. The sprite's visibility and the click
        /// subscription change only here, so it has to be called again whenever the teach state may
        /// have changed.
        /// </summary>
        public void checkTip()
        {
            if (this.spTip == null)
            {
                this.spTip = base.GetComponent<UISprite>();
            }
            if (this.spTip == null)
            {
                return;
            }
            this.spTip.enabled = TeachMgr.isTeach(this.teachNumber);
            if (this.clickObject == null)
            {
                return;
            }
            if (this.spTip.enabled == true)
            {
                UIEventListener.Get(this.clickObject).onClick += this.startTeach;
            }
            else
            {
                UIEventListener.Get(this.clickObject).onClick -= this.startTeach;
            }
        }

        private void startTeach(GameObject go)
        {
        }
    }
}

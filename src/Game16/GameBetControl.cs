/*
 * Runs a betting panel with three general bet buttons that repeat their purchase while held, and
 * add and minus buttons that move a bet ratio between 10 and 500. The ratio is kept as text in
 * txtInput and parsed back with int.Parse on every read. The parameterless Init must run first: it
 * finds the child buttons, wires the NGUI listeners, copies sounds from
 * mother.controlPanel.m_AutoBet and sets the ratio to 10. Each frame, Update first runs tickBtnBet
 * for held bet buttons. Then, while add or minus is held, it ramps targetValue and moves the shown
 * number toward it through ModifyValue, which also passes every change to mother.SetBallRatio.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game16
{
    public class GameBetControl : Public.CBasicBet
    {
        public GameM mother;

        /// <summary>
        /// Hold-repeat state for the general bet buttons: isBetClick marks the first 0.5 s of a
        /// hold, isPressTime is the time of the press or the last repeat, isActionTime is when
        /// repeating began, and iCheckTime is the current repeat interval.
        /// </summary>
        private bool isBetClick;
        private float isPressTime;
        private float isActionTime;
        private float iCheckTime;

        [HideInInspector]
        public AudioClip m_soundBtnBet;

        private UIWidget BetControl;

        private UIButton btnBetClear;
        [HideInInspector]
        public List<EventDelegate> onBtnBetGeneral_10 = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onBtnBetGeneral_50 = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onBtnBetGeneral_100 = new List<EventDelegate>();

        private UIButton[] btnBetGeneral = new UIButton[3];

        private ButtonPressName currentButtonPressName;

        /// <summary>
        /// The order matches btnBetGeneral indices; each string is both the child object's name and
        /// the argument given to mother.buyBall.
        /// </summary>
        private string[] betButtonName = new string[3] 
        { 
            "btnBetGeneral_10",
            "btnBetGeneral_50",
            "btnBetGeneral_100"
        };



        /// <summary>
        /// NotPress matches no case in tickBtnBet, so a held press with this value fires nothing.
        /// </summary>
        private enum ButtonPressName
        {
            NotPress,
            btnBetGeneral_10,
            btnBetGeneral_50,
            btnBetGeneral_100
        };

        public UIButton btnAdd;
        public UIButton btnMinus;

        private AudioClip addSound;
        private AudioClip minusSound;
        private AudioClip maxSound;

        private AudioSource m_ASource;

        /// <summary>
        /// True from an add/minus press until the hold passes 0.5 s; OnBtnClick passes it as
        /// bPlaySound, so only quick taps make a click sound.
        /// </summary>
        private bool isClick;

        private bool isAddPressed;
        private bool isMinusPressed;

        public UILabel txtInput;
        /// <summary>
        /// delta is the per-step growth of targetValue while held; delayTick counts sound-eligible
        /// changes so the loop sound is restarted only on every fourth one.
        /// </summary>
        float delta = 1;
        float pressTime;
        float targetValue;
        int delayTick;

        /// <summary>
        /// Static, so it is shared by every instance; true while a general bet button is held, and
        /// SetIsBtnBetPress can also set it.
        /// </summary>
        public static bool m_bBtnBetPress = false;

        public GameBetControl() { }

        public override long value
        {
            // Reads the base total-bet label; long.Parse throws if the label text is not a number.
            get { return long.Parse(m_txtTotalBet.text); }
            set
            {
                m_txtTotalBet.text = value.ToString();

                if (value == 0)
                {
                    m_txtTotalBet.gameObject.SetActive(false);
                    ChangeState(false);
                }
            }
        }

        /// <summary>
        /// This override only hides m_btnBet; the parameterless Init below does the real setup.
        /// </summary>
        public override void Init(Public.CGameControlMgr mother, int iLineCount = 0)
        {

            Debug.Log("0123");
            m_btnBet.gameObject.SetActive(false);

        }

        public override void OnBtnBetClick(){ }

        public override void ShowPanel(bool bShow){ }

        public override void ChangeGoldMode(){ }

        public void Init()
        {
            BetControl = base.transform.GetComponent<UIWidget>();

            // Find returns null for a missing child, so a renamed button makes GetComponent throw
            // here.
            btnBetGeneral[0] = base.transform.Find(betButtonName[0]).GetComponent<UIButton>();
            btnBetGeneral[1] = base.transform.Find(betButtonName[1]).GetComponent<UIButton>();
            btnBetGeneral[2] = base.transform.Find(betButtonName[2]).GetComponent<UIButton>();

            btnBetClear = base.transform.Find("btnBetClear").GetComponent<UIButton>();

            // Bet buttons add their handler with +=, while add/minus below assign with = and
            // replace any earlier click or press handler.
            UIEventListener.Get(btnBetGeneral[0].gameObject).onPress += onBtnBetPress;
            UIEventListener.Get(btnBetGeneral[1].gameObject).onPress += onBtnBetPress;
            UIEventListener.Get(btnBetGeneral[2].gameObject).onPress += onBtnBetPress;

            UIEventListener.Get(btnAdd.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(btnMinus.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(btnAdd.gameObject).onPress = OnBtnPress;
            UIEventListener.Get(btnMinus.gameObject).onPress = OnBtnPress;
            
            addSound = mother.controlPanel.m_AutoBet.soundAdd;
            minusSound = mother.controlPanel.m_AutoBet.soundMinus;
            maxSound = mother.controlPanel.m_AutoBet.soundMax;

            SetBetRatioValue(10);
        }

        void Update()
        {
            tickBtnBet();

            if (!isAddPressed && !isMinusPressed)
                return;

            // A new hold waits 0.5 s before ramping, so a short tap is left to OnBtnClick alone.
            if (isClick)
            {
                if (Time.time - pressTime < 0.5f)
                    return;

                isClick = false;
            }

            if (Time.time - pressTime >= 0.1f)
            {
                // Example holding add from 100: steps land at 101, 103 and 106 while delta goes 1,
                // 2, 3. After delta passes 2 it grows by ln(delta^5), so 3 becomes about 8.49 and
                // the target reaches about 114.49.
                targetValue = Mathf.Clamp(targetValue + delta * (isMinusPressed ? -1 : 1), 10, 500);
                delta += (delta > 2) ? Mathf.Log(Mathf.Pow(delta, 5)) : 1;

                pressTime = Time.time;
            }

            int bet = int.Parse(txtInput.text);
            if (bet != (int)targetValue)
            {
                // The shown bet moves toward the target by at most 10 per frame, never past it.
                int value = Mathf.Abs(bet - (int)targetValue);
                value = Mathf.Min(value, 10);
                // Abs dropped the direction, so minus restores the negative sign here.
                if (isMinusPressed)
                    value *= -1;

                ModifyValue(value , isAddPressed);
            }
        }

        /// <summary>
        /// Seeds targetValue from the shown number so each ramp starts where the label is. A press
        /// at a limit plays maxSound and is handled as a release.
        /// </summary>
        void OnBtnPress(GameObject Sender, bool bPress)
        {
            targetValue = int.Parse(txtInput.text);
            if (Sender.Equals(btnAdd.gameObject))
            {
                if (bPress && targetValue >= 500)
                {
                    SoundPlayer.PlaySound(maxSound);
                    bPress = false;
                }
                this.isAddPressed = bPress;
            }
            else if (Sender.Equals(btnMinus.gameObject))
            {
                // Minus is refused here only at 0 or below; the 10 floor is enforced by the clamps
                // elsewhere.
                if (bPress && targetValue <= 0)
                {
                    SoundPlayer.PlaySound(maxSound);
                    bPress = false;
                }
                this.isMinusPressed = bPress;
            }

            if (bPress)
            {
                isClick = true;
                pressTime = Time.time;
            }
            else
            {
                // Release resets delta and delayTick so the next hold starts slowly and replays
                // the sound on its first change.
                StopLoopSound();
                delta = 1;
                delayTick = 0;              
            }

        }

        /// <summary>
        /// A single click moves the ratio by 10. When the release comes within 0.5 s, Update has
        /// not yet cleared isClick, so the click plays its sound; a longer hold ends silently.
        /// </summary>
        void OnBtnClick (GameObject Sender)
        {
            if (Sender.Equals(btnAdd.gameObject)){
                    
                    ModifyValue(10, true, isClick);
            }
            else if (Sender.Equals(btnMinus.gameObject)){
                
                    ModifyValue(-10, false, isClick);
            }

            // Any ratio above the 10 floor enables the clear button; this method never disables
            // it.
            if (GetBetRatioValue() > 10)
            {
                SetBetClearEnabled(true);
            }

            StopLoopSound();
        }


        /// <summary>
        /// When the clamp leaves the value unchanged, nothing happens: no label write, no
        /// SetBallRatio call and no sound. For example, 495 plus 10 gives 500 and plays maxSound.
        /// </summary>
        void ModifyValue (int Step, bool bAdd, bool bPlaySound = true)
        {
            int curBet = int.Parse(txtInput.text);
            int nextBet = Mathf.Clamp(curBet + Step, 10, 500);
            
            if (curBet != nextBet)
            {
                txtInput.text = nextBet.ToString();
                mother.SetBallRatio(nextBet);

                if (bPlaySound)
                {
                    if (nextBet >= 500)
                    {
                        StopLoopSound();
                        SoundPlayer.PlaySound(maxSound);
                    }
                    else if (nextBet <= 10)
                    {
                        StopLoopSound();
                        SoundPlayer.PlaySound(maxSound);
                    }
                    else
                    {
                        if (delayTick == 0)
                        {
                            // The source is created once with looping on; later changes reuse it
                            // through Play until StopLoopSound drops it.
                            if (m_ASource == null)
                                m_ASource = SoundPlayer.PlaySound((bAdd ? addSound : minusSound), true);
                            else
                                m_ASource.Play();
                        }
                        delayTick++;

                        if (delayTick >= 4)
                            delayTick = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Turns looping off and forgets the source without stopping it, so the current clip ends
        /// on its own and the next change creates a fresh source.
        /// </summary>
        public void StopLoopSound ()
        {
            if (m_ASource != null)
            {
                m_ASource.loop = false;
                m_ASource = null;
            }
        }

        /// <summary>
        /// Clears only the add/minus hold state; the label, ratio and static bet-press flag stay as
        /// they are.
        /// </summary>
        public void ResetStatus()
        {
            isClick = false;
            isAddPressed = false;
            isMinusPressed = false;

            delta = 1;
            delayTick = 0;
            pressTime = 0f;
            targetValue = 0f;   
        }
        public int GetBetRatioValue()
        { return int.Parse(txtInput.text); }
        /// <summary>
        /// Clamps before both uses, so 5 becomes 10 and 600 becomes 500 in the label and in mother.
        /// </summary>
        public void SetBetRatioValue(int Value)
        { 
            txtInput.text = Mathf.Clamp(Value, 10, 500).ToString();
            mother.SetBallRatio(Mathf.Clamp(Value, 10, 500));

        }

        /// <summary>
        /// Example, pressing at t=0: nothing fires until 0.5 s. The first repeat then fires at
        /// once, because isPressTime is still 0. Repeats follow every 0.1 s until 2 s after
        /// repeating began (t=2.5), then every 0.05 s.
        /// </summary>
        void tickBtnBet()
        {
            if (m_bBtnBetPress)
            {
                if (isBetClick)
                {
                    if (Time.time - isPressTime < 0.5f)
                        return;

                    isBetClick = false;
                    isActionTime = Time.time;
                }

                if ((Time.time - isActionTime) < 2)
                {
                    iCheckTime = 0.1f;
                }
                else
                {
                    iCheckTime = 0.05f;
                }

                if (Time.time - isPressTime >= iCheckTime)
                {
                    switch (currentButtonPressName)
                    {
                        case ButtonPressName.btnBetGeneral_10:
                            onBtnBetGeneral_10Click();
                            break;

                        case ButtonPressName.btnBetGeneral_50:
                            onBtnBetGeneral_50Click();
                            break;

                        case ButtonPressName.btnBetGeneral_100:
                            onBtnBetGeneral_100Click();
                            break;
                    }
                    isPressTime = Time.time;
                }
            }
        }


        /// <summary>
        /// Each general handler records its button and plays the bet sound. It runs the button's
        /// delegate list when one is set, and calls mother.buyBall with the button name otherwise.
        /// </summary>
        public void onBtnBetGeneral_10Click()
        {
            currentButtonPressName = ButtonPressName.btnBetGeneral_10;
            SoundPlayer.PlaySound(mother.controlPanel.m_soundBtnBet);

            if (onBtnBetGeneral_10.Count == 0)
                mother.buyBall(betButtonName[0]);
            else
                EventDelegate.Execute(onBtnBetGeneral_10);
        }

        public void onBtnBetGeneral_50Click()
        {
            currentButtonPressName = ButtonPressName.btnBetGeneral_50;
            SoundPlayer.PlaySound(mother.controlPanel.m_soundBtnBet);

            if (onBtnBetGeneral_50.Count == 0)
                mother.buyBall(betButtonName[1]);
            else
                EventDelegate.Execute(onBtnBetGeneral_50);
        }

        public void onBtnBetGeneral_100Click()
        {
            currentButtonPressName = ButtonPressName.btnBetGeneral_100;
            SoundPlayer.PlaySound(mother.controlPanel.m_soundBtnBet);

            if (onBtnBetGeneral_100.Count == 0)
                mother.buyBall(betButtonName[2]);
            else
                EventDelegate.Execute(onBtnBetGeneral_100);
        }

        /// <summary>
        /// Buys with the 50 button's name directly, with no sound and no delegate list.
        /// </summary>
        public  void AutoPlaySetBet()
        {
            mother.buyBall(betButtonName[1]);
        }

        /// <summary>
        /// An unknown name leaves the previous current button in place; a release clears the static
        /// flag, which ends repeating in tickBtnBet.
        /// </summary>
        public void onBtnBetPress(GameObject go, bool bPress)
        {
            switch (go.name)
            {
                case "btnBetGeneral_10":
                    currentButtonPressName = ButtonPressName.btnBetGeneral_10;
                break;

                case "btnBetGeneral_50":
                    currentButtonPressName = ButtonPressName.btnBetGeneral_50;
                break;

                case "btnBetGeneral_100":
                    currentButtonPressName = ButtonPressName.btnBetGeneral_100;
                break;
            }

            m_bBtnBetPress = bPress;

            if (bPress)
            {
                isBetClick = true;
                isPressTime = Time.time;
            }
        }

        public void SetBetControlActive()
        {
            // Any alpha other than 0 becomes 0; GetBetControlActive reports true only for an alpha
            // of exactly 1.
            this.BetControl.alpha = (this.BetControl.alpha == 0) ? 1 : 0;
        }

        public bool GetBetControlActive()
        {
            return this.BetControl.alpha == 1;
        }

        public void SetBetClearEnabled(bool isEnabled)
        {
            btnBetClear.isEnabled = isEnabled;
        }

        public void SetIsBtnBetPress(bool isPress)
        {
            GameBetControl.m_bBtnBetPress = isPress;
        }

        /// <summary>
        /// Returns the ratio to 10, re-enables add/minus, disables play and has mother reset its
        /// bet to NotBet.
        /// </summary>
        public void BetClearClick()
        {
            SetBetRatioValue(10);
            SetAddAndMinusEnabled(true);
            mother.controlPanel.setBtnPlayEnabled(false);
            mother.BetClearSetReset();
            mother.currentBetType = GameM.BetType.NotBet;
        }

        /// <summary>
        /// All three general buttons get the same state, and a button is written only when its
        /// state differs.
        /// </summary>
        public void GeneralButtonEnabled(int generalButtonIndex ,bool isEnabled)
        {
            if (btnBetGeneral[0].isEnabled != isEnabled)
            {
                btnBetGeneral[0].isEnabled = isEnabled;
            }
            
            if (btnBetGeneral[1].isEnabled != isEnabled)
            {
                btnBetGeneral[1].isEnabled = isEnabled;
            }

            if (btnBetGeneral[2].isEnabled != isEnabled)
            {
                btnBetGeneral[2].isEnabled = isEnabled;
            }
        }

        public void SetAddAndMinusEnabled(bool isEnabled)
        {
            btnAdd.isEnabled = isEnabled;
            btnMinus.isEnabled = isEnabled;
        }
    }
}

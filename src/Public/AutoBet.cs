/*
 * Keeps an auto-bet count between 0 and 9999 in a UIInput, changed by add and minus buttons that
 * respond both to single clicks and to press-and-hold with accelerating steps. A press sets a flag
 * and schedules EnablePress after 0.2 s; GraphicUpdate then raises or lowers targetNumber every
 * 0.1 s, and Update walks currentNumber toward it and writes it to the input. ChangeState and
 * ChangeTurboState choose the auto-bet button sprites, and callers use IsAutoBet to read the count
 * and count it down one round at a time.
 */
using UnityEngine;
using System;

namespace Public
{
    public class AutoBet : MonoBehaviour
    {
        public GameObject panelAutoBet;
        public GameObject btnAdd;
        public GameObject btnMinus;
        public UIButton btnAutoBet;
        public UIInput autoNumber;
        public UILabel autoBetLabel;
        public AudioClip soundAdd = null;
        public AudioClip soundMinus = null;
        public AudioClip soundMax = null;
        public AudioClip soundZero = null;
        public AudioClip soundInfo = null;
        public UIButton m_btnTurbo;
        public GameObject m_goTurboBox;


        [HideInInspector]
        public bool m_bTestMode = false;
        /// <summary>
        /// Toggled only by ChangeTurboState and cleared by ShowTurbo; ChangeState reads it to pick
        /// between the turbo and auto sprite sets.
        /// </summary>
        bool m_bTurboOn = false;
        public bool m_bHideInput = true;

        [HideInInspector]
        int targetNumber;
        int currentNumber;
        /// <summary>
        /// Step added to targetNumber on each 0.1 s tick while a button is held; CancelPress resets
        /// it to 1.
        /// </summary>
        float delta = 1;
        float delatMultiple = 5;

        bool isPressAdd;
        bool isPressMinus;
        /// <summary>
        /// Set only by EnablePress, 0.2 s after a press starts, so a quick tap never triggers the
        /// hold behaviour.
        /// </summary>
        bool enablePress;

        // Use this for initialization
        void Start()
        {
            panelAutoBet.SetActive(!m_bHideInput);
            UIEventListener.Get(btnAdd).onPress = onPressAdd;
            UIEventListener.Get(btnMinus).onPress = onPressMinus;

            // The input is disabled and its collider switched off, so the count changes only
            // through the buttons and the public setters.
            autoNumber.enabled = false;
            autoNumber.gameObject.GetComponent<BoxCollider>().enabled = false;

            // Cancelling first keeps a second call from starting a second repeating GraphicUpdate.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        }

        // Update is called once per frame
        void Update()
        {
            // While no hold is active, the target follows the shown value, so the next hold starts
            // from what is displayed.
            if (!enablePress)
            {
                targetNumber = currentNumber;
            }
            else
            {
                // Hiding the panel in the middle of a hold ends the hold.
                if (!panelAutoBet.activeSelf)
                {
                    CancelPress();
                    return;
                }

                if (!int.TryParse(autoNumber.value, out currentNumber))
                {
                    return;
                }

                if (currentNumber != targetNumber)
                {
                    // Step size depends on the remaining distance: a gap of 1500 steps by 1001,
                    // 250 by 101, 50 by 11, and anything up to 10 by 1. Because each step is
                    // smaller than the gap it applies to, the count never overshoots the target.
                    int speed = Mathf.Abs(currentNumber - targetNumber) > 1000 ? 1001 : Mathf.Abs(currentNumber - targetNumber) > 100 ? 101 : Mathf.Abs(currentNumber - targetNumber) > 10 ? 11 : 1;
                    currentNumber = currentNumber + (currentNumber < targetNumber ? 1 : -1) * speed;
                    autoNumber.value = currentNumber.ToString();

                    // Reaching either bound ends the hold and plays the matching limit sound.
                    if (currentNumber == 9999)
                    {
                        CancelPress();
                        SoundPlayer.PlaySound(soundMax, false);
                    }
                    else if (currentNumber == 0)
                    {
                        CancelPress();
                        SoundPlayer.PlaySound(soundZero, false);
                    }
                }
            }
        }

        void OnEnable()
        {
            // Every time the component is enabled, the count goes back to 0 and any hold is
            // cleared.
            autoNumber.value = "0";
            targetNumber = 0;
            CancelPress();

            ChangeState();
        }

        void GraphicUpdate()
        {
            if (!enablePress)
                return;

            if (isPressAdd)
            {
                PressAdd();
                // Delta grows by 1 until it passes 2, then by ln(delta^5). Traced from 1, it goes
                // 2, 3, then about 8.49 and 19.2, so the target moves by 1, 2, 3, 8, 19 and so on.
                delta += delta > 2 ? Mathf.Log(Mathf.Pow(delta, delatMultiple)) : 1;
            }
            else if (isPressMinus)
            {
                PressMinus();
                delta += delta > 2 ? Mathf.Log(Mathf.Pow(delta, delatMultiple)) : 1;
            }
        }

        /// <summary>
        /// Shows or hides the input panel. ChangeState then shows the count on the label only while
        /// the panel is hidden.
        /// </summary>
        public void onClickAutoBet()
        {
            AudioSource snd = SoundPlayer.PlaySound(soundInfo, false);
            panelAutoBet.SetActive(!panelAutoBet.activeSelf);

            ChangeState();
        }

        public void onClickAdd(GameObject go)
        {
            int number = 0;

            if (!int.TryParse(autoNumber.value, out number))
                return;

            number++;
            // At the 9999 cap the value stays and no sound plays; below the cap each click adds 1
            // and plays soundAdd.
            if (number > 9999)
            {
                number = 9999;
            }
            else
            {
                SoundPlayer.PlaySound(soundAdd, false);
            }

            autoNumber.value = number.ToString();
        }

        public void onClickMinus(GameObject go)
        {
            int number = 0;

            if (!int.TryParse(autoNumber.value, out number))
                return;

            number--;
            // At 0 the value stays and no sound plays.
            if (number < 0)
            {
                number = 0;
            }
            else
            {
                SoundPlayer.PlaySound(soundMinus, false);
            }

            autoNumber.value = number.ToString();
        }

        void PressAdd()
        {
            // The cast drops the fraction, so a delta of 8.49 adds 8.
            targetNumber += (int)delta;
            if (targetNumber > 9999)
            {                
                targetNumber = 9999;
            }
            SoundPlayer.PlaySound(soundAdd, false);
        }

        void PressMinus()
        {
            targetNumber -= (int)delta;
            if (targetNumber < 0)
            {                
                targetNumber = 0;
            }
            SoundPlayer.PlaySound(soundMinus, false);
        }

        /// <summary>
        /// A press that starts at or above 9999 plays the max sound and never starts a hold. Any
        /// other press schedules EnablePress, and releasing the button cancels it, including a
        /// pending EnablePress.
        /// </summary>
        void onPressAdd(GameObject go, bool state)
        {
            isPressAdd = state;

            if (state)
            {
                int.TryParse(autoNumber.value, out currentNumber);
                if (currentNumber >= 9999)
                {
                    AudioSource snd = SoundPlayer.PlaySound(soundMax, false);
                    CancelPress();
                }
                else
                {
                    Invoke("EnablePress", 0.2f);
                }
            }
            else
            {
                CancelPress();
            }
        }

        void onPressMinus(GameObject go, bool state)
        {
            isPressMinus = state;

            if (state)
            {
                // Mirror of onPressAdd: a press at or below 0 plays the zero sound and is refused.
                bool blnTrans = int.TryParse(autoNumber.value, out currentNumber);
                if (currentNumber <= 0)
                {
                    AudioSource snd = SoundPlayer.PlaySound(soundZero, false);
                    CancelPress();
                }
                else
                {
                    Invoke("EnablePress", 0.2f);
                }
            }
            else
            {
                CancelPress();
            }
        }

        void EnablePress()
        {
            enablePress = true;
        }

        void CancelPress()
        {
            delta = 1;
            enablePress = false;
            isPressAdd = false;
            isPressMinus = false;

            // Stops a pending EnablePress, so a release within 0.2 s of the press leaves the hold
            // off.
            CancelInvoke("EnablePress");

            // Re-reads the shown value, so Update's next sync sets targetNumber from where the
            // hold stopped.
            int.TryParse(autoNumber.value, out currentNumber);
        }

        void ChangeState()
        {
            // Auto mode counts as active only when the panel is hidden and the count is above 0;
            // with the panel open the label is empty and the plain sprites are used.
            bool bIsAuto = panelAutoBet.activeSelf ? false : int.Parse(autoNumber.value) > 0;
            autoBetLabel.text = bIsAuto ? autoNumber.value : string.Empty;

            if (btnAutoBet != null)
            {
                if (m_bTurboOn)
                {
                    btnAutoBet.normalSprite = bIsAuto ? "btn_turbo2_1" : "btn_turbo";
                    btnAutoBet.hoverSprite = bIsAuto ? "btn_turbo2_1" : "btn_turbo";
                    btnAutoBet.pressedSprite = bIsAuto ? "btn_turbo2_2" : "btn_turbo_2";
                    btnAutoBet.disabledSprite = bIsAuto ? "btn_turbo2_3" : "btn_turbo_3";
                }
                else
                {
                    btnAutoBet.normalSprite = bIsAuto ? "btn_auto1" : "btn_au1";
                    btnAutoBet.hoverSprite = bIsAuto ? "btn_auto1" : "btn_au1";
                    btnAutoBet.pressedSprite = bIsAuto ? "btn_auto2" : "btn_au2";
                    btnAutoBet.disabledSprite = bIsAuto ? "btn_auto3" : "btn_au3";
                }

                CGameControlMgr.CheckBtnGold(btnAutoBet);
            }
        }

        /// <summary>
        /// Flips turbo and sets the plain sprite set for both buttons, whatever the count is, then
        /// reapplies the gold styling.
        /// </summary>
        void ChangeTurboState()
        {
            m_bTurboOn = !m_bTurboOn;
            if (m_bTurboOn)
            {
                m_btnTurbo.normalSprite = "turbo_on1";
                m_btnTurbo.hoverSprite = "turbo_on1";
                m_btnTurbo.pressedSprite = "turbo_on2";

                btnAutoBet.normalSprite = "btn_turbo";
                btnAutoBet.hoverSprite = "btn_turbo";
                btnAutoBet.pressedSprite = "btn_turbo_2";
                btnAutoBet.disabledSprite = "btn_turbo_3";
            }
            else
            {
                m_btnTurbo.normalSprite = "turbo_off1";
                m_btnTurbo.hoverSprite = "turbo_off1";
                m_btnTurbo.pressedSprite = "turbo_off2";

                btnAutoBet.normalSprite = "btn_au1";
                btnAutoBet.hoverSprite = "btn_au1";
                btnAutoBet.pressedSprite = "btn_au2";
                btnAutoBet.disabledSprite = "btn_au3";
            }

            ChangeGoldMode();
        }

        public void OnTurboBtnClick()
        {
            AudioSource snd = SoundPlayer.PlaySound(soundInfo, false);
            ChangeTurboState();
        }

        public int GetBetValue()
        {
            return int.Parse(autoNumber.value);
        }

        /// <summary>
        /// Values outside 0..9999 are clamped before they are stored. The panel hides only when
        /// m_bHideInput and bAutoHide are both set and the unclamped iValue is 0 or below, so
        /// SetBetValue(-5, true) stores "0" and hides it.
        /// </summary>
        public void SetBetValue(int iValue, bool bAutoHide = false)
        {
            autoNumber.value = Mathf.Clamp(iValue, 0, 9999).ToString();
            ChangeState();
            if (m_bHideInput && bAutoHide)
            {
                if (iValue <= 0)
                    panelAutoBet.SetActive(false);
            }
        }

        /// <summary>
        /// Returns whether any auto rounds remain, and if bMinus is set, uses one up, for example 3
        /// becomes 2. When none remain it stores 0 and passes bMinus on as the auto-hide flag.
        /// </summary>
        public bool IsAutoBet(bool bMinus)
        {
            if (GetBetValue() > 0)
            {
                if (bMinus)
                    SetBetValue(GetBetValue() - 1);
                return true;
            }
            else
            {
                SetBetValue(0, bMinus);
                return false;
            }
        }

        /// <summary>
        /// Clears the turbo flag but leaves the button sprites as they are.
        /// </summary>
        public void ShowTurbo(bool bShow)
        {
            m_bTurboOn = false;
            m_goTurboBox.SetActive(bShow);
        }

        public bool IsTurbo()
        {
            return m_bTurboOn;
        }

        /// <summary>
        /// Turns turbo off through the toggle, so the sprites are restored as well.
        /// </summary>
        public void ResetTurboState()
        {
            if (m_bTurboOn)
            {
                ChangeTurboState();
            }
        }

        public void ChangeGoldMode()
        {
            CGameControlMgr.CheckBtnGold(btnAutoBet);
            CGameControlMgr.CheckBtnGold(btnAdd.GetComponent<UIButton>());
            CGameControlMgr.CheckBtnGold(btnMinus.GetComponent<UIButton>());
            CGameControlMgr.CheckBtnGold(m_btnTurbo);
            UISprite panel_bom = panelAutoBet.GetComponent<UISprite>();
            // In unlimited-bet mode the gold suffix is appended to the panel sprite name only
            // once; otherwise every occurrence of it is removed.
            if (GameFramework.isUnlimitBet)
            {
                if (!panel_bom.spriteName.Contains(CGameControlMgr.STR_GOLD))
                    panel_bom.spriteName += CGameControlMgr.STR_GOLD;
            }
            else
            {
                panel_bom.spriteName = panel_bom.spriteName.Replace(CGameControlMgr.STR_GOLD, string.Empty);
            }
        }

        /// <summary>
        /// Moves the auto-bet, add, minus, panel and turbo sprites onto the given atlas, so the
        /// sprite names set elsewhere are looked up there.
        /// </summary>
        public void SetAtlas(UIAtlas atlas)
        {
            btnAutoBet.GetComponent<UISprite>().atlas = atlas;


            btnAdd.GetComponent<UISprite>().atlas = atlas;
      
            btnMinus.GetComponent<UISprite>().atlas = atlas;

          
            panelAutoBet.GetComponent<UISprite>().atlas = atlas;

            m_btnTurbo.GetComponent<UISprite>().atlas = atlas;
        }
    }
}

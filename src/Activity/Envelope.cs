/*
 * Drives a five-envelope pick game on a Unity Animator and NGUI widgets. The caller first passes
 * the outcome to the public SetResult, then calls ChangeState(State.Start); when the animator
 * enters "Loop", the envelopes become clickable and an 11-step countdown starts. A click, or a
 * random pick when the countdown ends, plays that envelope's opening clip and sets the stored win
 * or lose trigger. All result buttons are turned off on entering "Win" or "Lose" and back on at
 * the 0.125 mark of that clip. They then raise the public actions for the owner to handle.
 */
using System;
using UnityEngine;
using Utility;

namespace Activity
{
    public class Envelope : MonoBehaviour
    {
        /// <summary>
        /// Only the Start, Select1 to Select5, Win and Lose cases are handled by ChangeState; each
        /// plays the Base Layer clip of the matching name, Select1 to Select5 playing "off_01" to
        /// "off_05".
        /// </summary>
        public enum State
        {
            Start,
            Select1, Select2, Select3, Select4, Select5,
            Win, Lose,
        }

        /// <summary>
        /// Picks the pair of buttons that SetButtonEnabled changes; each value covers the copy on
        /// both the win and the lose board.
        /// </summary>
        public enum Button
        {
            SharedOtherApp,
            SharedChatRoom,
            Close,
        }

        #region SerializeField

        /// <summary>
        /// Its Base Layer must hold states named "Start", "Loop", "off_01" to "off_05", "Win" and
        /// "Lose", because the listeners and Play calls look them up by those names.
        /// </summary>
        [SerializeField]
        private Animator animator;      

        /// <summary>
        /// Needs at least five entries, since Awake wires indexes 0 to 4 by hand; every entry is
        /// shown or hidden together by EnableCollider.
        /// </summary>
        [SerializeField]
        private GameObject[] envelopeColliders;

        [SerializeField]
        private UIWidget officialWinBoard; //官方贏分板子

        [SerializeField]
        private UIWidget officialLoseBoard; //官方沒贏分板子

        [SerializeField]
        private UIWidget unofficialWinBoard; //非官方贏分板子

        [SerializeField]
        private UIWidget unofficialLoseBoard; //非官方沒贏分板子

        [SerializeField]
        private UILabel officialWinMoney; //官方贏分文字   

        [SerializeField]
        private UILabel unofficialWinMoney; //非官方贏分文字

        [SerializeField]
        private UILabel winResultOrganizer; //贏分提示文字

        [SerializeField]
        private UILabel loseResultOrganizer; //沒贏分提示文字

        [SerializeField]
        private UIButton closeWinButton; //贏分關閉按鈕

        [SerializeField]
        private UIButton sharedFBWinButton; //贏分分享FB按鈕

        [SerializeField]
        private UIButton sharedChatWinButton; //贏分分享聊天室按鈕

        [SerializeField]
        private UIButton closeLoseButton; //沒贏分關閉按鈕

        [SerializeField]
        private UIButton sharedFBLoseButton; //沒贏分分享FB按鈕

        [SerializeField]
        private UIButton sharedChatLoseButton; //沒贏分分享聊天室按鈕

        [SerializeField]
        private UIWidget selectionPrompt; //選擇提示文字

        [SerializeField]
        private UIWidget countdownBG; //倒數時間背景

        [SerializeField]
        private UILabel countdownTime; //倒數時間文字

        [SerializeField]
        private AudioClip startSound;

        [SerializeField]
        private AudioClip shakeSound;

        [SerializeField]
        private AudioClip selectSound;

        [SerializeField]
        private AudioClip openSound;

        [SerializeField]
        private AudioClip winSound;

        [SerializeField]
        private AudioClip loseSound;

        #endregion SerializeField

        /// <summary>
        /// Raised by both share-to-FB buttons. Like the two actions below, it is checked for null
        /// before the call, so leaving it unset only makes the click do nothing.
        /// </summary>
        public Action OnClickSharedOtherApp;
        public Action OnClickSharedChatRoom;
        public Action OnClickClosed;

        /// <summary>
        /// Holds the outcome from the public SetResult until an envelope is opened. It stays false,
        /// meaning a loss, if SetResult was never called.
        /// </summary>
        private bool mIsWin;
        /// <summary>
        /// Kept so CancelCountdown can stop the running countdown; it is never set back to null.
        /// </summary>
        private Coroutine mCountdownTask;

        /// <summary>
        /// Wires all clicks and animation sounds once; ChangeState later adds per-round listeners
        /// on the same StateMachineListener.
        /// </summary>
        void Awake()
        {
            // Index n here becomes State.Select(n+1) in SelectEnvelope.
            UIEventListener.Get(envelopeColliders[0]).onClick = (x) => SelectEnvelope(0);
            UIEventListener.Get(envelopeColliders[1]).onClick = (x) => SelectEnvelope(1);
            UIEventListener.Get(envelopeColliders[2]).onClick = (x) => SelectEnvelope(2);
            UIEventListener.Get(envelopeColliders[3]).onClick = (x) => SelectEnvelope(3);
            UIEventListener.Get(envelopeColliders[4]).onClick = (x) => SelectEnvelope(4);

            EventDelegate.Add(closeWinButton.onClick, OnClickCloseButton);
            EventDelegate.Add(closeLoseButton.onClick, OnClickCloseButton);
            EventDelegate.Add(sharedFBWinButton.onClick, OnClickSharedFBButton);
            EventDelegate.Add(sharedFBLoseButton.onClick, OnClickSharedFBButton);
            EventDelegate.Add(sharedChatWinButton.onClick, OnClickSharedChatButton);
            EventDelegate.Add(sharedChatLoseButton.onClick, OnClickSharedChatButton);

            // The listener is keyed by clip name and a point in that clip, so renaming an animator
            // state silently drops its sound.
            StateMachineListener listener = StateMachineListener.Get(animator);

            // Five shake sounds at fixed points in the "Loop" clip (0, 0.186, 0.376, 0.529 and
            // 0.838) match the envelopes' shaking.
            listener.OnUpdate("Base Layer", "Loop", 0f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    shakeSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "Loop", 0.186f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    shakeSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "Loop", 0.376f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    shakeSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "Loop", 0.529f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    shakeSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "Loop", 0.838f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    shakeSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            // Each opening clip plays the open sound at its 0.74 point, after the select sound
            // that plays on entering the state below.
            listener.OnUpdate("Base Layer", "off_01", 0.74f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    openSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "off_02", 0.74f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    openSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "off_03", 0.74f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    openSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "off_04", 0.74f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    openSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.OnUpdate("Base Layer", "off_05", 0.74f, () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    openSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "Start", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    startSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "off_01", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    selectSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "off_02", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    selectSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "off_03", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    selectSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "off_04", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    selectSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "off_05", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    selectSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            });

            // Entering Win or Lose turns off all six buttons; the handler that ChangeState or the
            // private SetResult adds turns the matching three back on at the 0.125 point.
            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "Win", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    winSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                DisableAllButton();
            });

            listener.Add(StateMachineEvent.OnEnter, "Base Layer", "Lose", () =>
            {
                AudioSource source = SoundPlayer.PlaySound(
                    loseSound, false,
                    SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

                DisableAllButton();
            });
        }

        /// <summary>
        /// Covers both boards, because only one of them is visible at a time but both hold live
        /// buttons.
        /// </summary>
        private void DisableAllButton()
        {
            sharedChatWinButton.isEnabled = false;
            sharedFBWinButton.isEnabled = false;
            closeWinButton.isEnabled = false;

            sharedChatLoseButton.isEnabled = false;
            sharedFBLoseButton.isEnabled = false;
            closeLoseButton.isEnabled = false;
        }

        private void OnClickCloseButton()
        {
            if (OnClickClosed != null)
            {
                OnClickClosed();
            }
        }

        private void OnClickSharedFBButton()
        {
            if (OnClickSharedOtherApp != null)
            {
                OnClickSharedOtherApp();
            }
        }

        private void OnClickSharedChatButton()
        {
            if (OnClickSharedChatRoom != null)
            {
                OnClickSharedChatRoom();
            }
        }

        /// <summary>
        /// A positive winMoney counts as a win, and a null or empty organizer as official. For
        /// example, (500, null) shows the official win board with "500", while (0, "Club") shows
        /// the unofficial lose board with "Club". Zero or negative money is always a loss. This
        /// must run before an envelope is opened, since the opening only reads the stored mIsWin.
        /// </summary>
        public void SetResult(int winMoney, string organizer = null)
        {
            bool isWin = winMoney > 0;
            bool isOfficial = string.IsNullOrEmpty(organizer);

            if (isOfficial == true)
            {
                if (isWin == true)
                {
                    NGUITools.SetActive(officialWinBoard.gameObject, true);
                    NGUITools.SetActive(officialLoseBoard.gameObject, false);
                    NGUITools.SetActive(unofficialWinBoard.gameObject, false);
                    NGUITools.SetActive(unofficialLoseBoard.gameObject, false);

                    officialWinMoney.text = winMoney.ToString();
                }
            }

            // Each of the four cases activates exactly one board and hides the other three, so
            // calling this again replaces the earlier result.
            if (isOfficial == true && isWin == false)
            {
                NGUITools.SetActive(officialWinBoard.gameObject, false);
                NGUITools.SetActive(officialLoseBoard.gameObject, true);
                NGUITools.SetActive(unofficialWinBoard.gameObject, false);
                NGUITools.SetActive(unofficialLoseBoard.gameObject, false);
            }

            if (isOfficial == false && isWin == true)
            {
                NGUITools.SetActive(officialWinBoard.gameObject, false);
                NGUITools.SetActive(officialLoseBoard.gameObject, false);
                NGUITools.SetActive(unofficialWinBoard.gameObject, true);
                NGUITools.SetActive(unofficialLoseBoard.gameObject, false);

                unofficialWinMoney.text = winMoney.ToString();
                winResultOrganizer.text = organizer;
            }

            if (isOfficial == false && isWin == false)
            {
                NGUITools.SetActive(officialWinBoard.gameObject, false);
                NGUITools.SetActive(officialLoseBoard.gameObject, false);
                NGUITools.SetActive(unofficialWinBoard.gameObject, false);
                NGUITools.SetActive(unofficialLoseBoard.gameObject, true);

                loseResultOrganizer.text = organizer;
            }

            mIsWin = isWin;
        }

        /// <summary>
        /// Runs CancelCountdown and EnableCollider(false) first on every call, so a second click or
        /// the countdown's own pick cannot start another opening while one plays.
        /// </summary>
        public void ChangeState(State state)
        {
            //碰一次所有開關都關閉
            CancelCountdown();
            EnableCollider(false);

            switch (state)
            {
                case State.Start:
                    // Restarts the clip from its beginning on Base Layer. OnFinishedStart is tied
                    // to entering "Loop", so the envelopes stay unclickable until the start clip
                    // has run.
                    animator.Play("Start", animator.GetLayerIndex("Base Layer"), 0f);
                    StateMachineListener.Get(animator)
                        .Add(StateMachineEvent.OnEnter, "Base Layer", "Loop", OnFinishedStart, true);
                    break;

                case State.Select1:
                    animator.Play("off_01", animator.GetLayerIndex("Base Layer"), 0f);
                    // Calls the private bool overload with the stored outcome; the trigger it sets
                    // is what the animator controller reads to go on from the opening clip.
                    SetResult(mIsWin);
                    break;

                case State.Select2:
                    animator.Play("off_02", animator.GetLayerIndex("Base Layer"), 0f);
                    SetResult(mIsWin);
                    break;

                case State.Select3:
                    animator.Play("off_03", animator.GetLayerIndex("Base Layer"), 0f);
                    SetResult(mIsWin);
                    break;

                case State.Select4:
                    animator.Play("off_04", animator.GetLayerIndex("Base Layer"), 0f);
                    SetResult(mIsWin);
                    break;

                case State.Select5:
                    animator.Play("off_05", animator.GetLayerIndex("Base Layer"), 0f);
                    SetResult(mIsWin);
                    break;

                case State.Win:
                    // Playing Win directly skips the envelope choice; the enter handler from Awake
                    // still turns the buttons off before this 0.125 handler turns the win buttons
                    // on.
                    animator.Play("Win", animator.GetLayerIndex("Base Layer"), 0f);            
                    StateMachineListener.Get(animator).OnUpdate("Base Layer", "Win", 0.125f, () =>
                    {
                        sharedChatWinButton.isEnabled = true;
                        sharedFBWinButton.isEnabled = true;
                        closeWinButton.isEnabled = true;
                    }, true);
                    break;

                case State.Lose:
                    animator.Play("Lose", animator.GetLayerIndex("Base Layer"), 0f);
                    StateMachineListener.Get(animator).OnUpdate("Base Layer", "Lose", 0.125f, () =>
                    {
                        sharedChatLoseButton.isEnabled = true;
                        sharedFBLoseButton.isEnabled = true;
                        closeLoseButton.isEnabled = true;
                    }, true);
                    break;
            }
        }

        /// <summary>
        /// Sets the win and lose copy of the chosen button together. An entering Win or Lose state,
        /// or the 0.125 re-enable, can later override what this sets.
        /// </summary>
        public void SetButtonEnabled(Button button, bool enabled)
        {
            switch (button)
            {
                case Button.SharedChatRoom:
                    sharedChatWinButton.isEnabled = enabled;
                    sharedChatLoseButton.isEnabled = enabled;
                    break;

                case Button.SharedOtherApp:
                    sharedFBWinButton.isEnabled = enabled;
                    sharedFBLoseButton.isEnabled = enabled;
                    break;

                case Button.Close:
                    closeWinButton.isEnabled = enabled;
                    closeLoseButton.isEnabled = enabled;
                    break;
            }
        }

        /// <summary>
        /// Called once "Loop" is entered after Start, and only then are the envelopes shown and the
        /// countdown started.
        /// </summary>
        private void OnFinishedStart()
        {
            EnableCollider(true);
            StartCountdown();
        }

        private void StartCountdown()
        {
            NGUITools.SetActive(selectionPrompt.gameObject, true);
            NGUITools.SetActive(countdownBG.gameObject, true);
            NGUITools.SetActive(countdownTime.gameObject, true);
            mCountdownTask = StartCoroutine(Countdown());    
        }

        /// <summary>
        /// Counts from 10 down to 0, eleven labels one second apart, so the automatic pick comes
        /// about eleven seconds after "Loop" is entered. The label text uses NGUI colour tags
        /// around the number.
        /// </summary>
        private System.Collections.IEnumerator Countdown()
        {
            for (int i = 10; i >= 0; i--)
            {
                countdownTime.text = "[00FFFF]倒數 [-]" + i + "[00FFFF] 秒 將自動開獎[-]";
                yield return new WaitForSeconds(1f);
            }

            // The int overload excludes the upper bound, so this gives 0 to 4, matching the five
            // envelope indexes.
            int ramdInt = UnityEngine.Random.Range(0, 5);          
            SelectEnvelope(ramdInt);
        }

        /// <summary>
        /// Hides the prompt, background and timer label even when no countdown ran, so it is called
        /// before every state change.
        /// </summary>
        private void CancelCountdown()
        {
            NGUITools.SetActive(selectionPrompt.gameObject, false);
            NGUITools.SetActive(countdownBG.gameObject, false);
            NGUITools.SetActive(countdownTime.gameObject, false);

            if (mCountdownTask != null)
            {
                StopCoroutine(mCountdownTask);
            }
        }

        /// <summary>
        /// Resets the opposite trigger before setting this one, so a trigger left from an earlier
        /// round cannot send the animator to the wrong ending.
        /// </summary>
        private void SetResult(bool isWin)
        {
            if (isWin == true)
            {
                animator.ResetTrigger("lose");
                animator.SetTrigger("win");
                StateMachineListener.Get(animator).OnUpdate("Base Layer", "Win", 0.125f, () =>
                {
                    sharedChatWinButton.isEnabled = true;
                    sharedFBWinButton.isEnabled = true;
                    closeWinButton.isEnabled = true;
                }, true);
            }
            else
            {
                animator.ResetTrigger("win");
                animator.SetTrigger("lose");
                StateMachineListener.Get(animator).OnUpdate("Base Layer", "Lose", 0.125f, () =>
                {
                    sharedChatLoseButton.isEnabled = true;
                    sharedFBLoseButton.isEnabled = true;
                    closeLoseButton.isEnabled = true;
                }, true);
            }
        }

        /// <summary>
        /// Any index outside 0 to 4 only stops the countdown and changes no state, leaving the
        /// envelopes clickable.
        /// </summary>
        private void SelectEnvelope(int index)
        {
            CancelCountdown();

            switch (index)
            {
                case 0:
                    ChangeState(State.Select1);
                    break;

                case 1:
                    ChangeState(State.Select2);
                    break;

                case 2:
                    ChangeState(State.Select3);
                    break;

                case 3:
                    ChangeState(State.Select4);
                    break;

                case 4:
                    ChangeState(State.Select5);
                    break;
            }
        }

        /// <summary>
        /// Shows or hides every envelope collider; hidden colliders take no clicks, which is what
        /// keeps input out outside the countdown window.
        /// </summary>
        private void EnableCollider(bool value)
        {
            foreach (GameObject go in envelopeColliders)
            {
                NGUITools.SetActive(go, value);
            }
        }
    }
}

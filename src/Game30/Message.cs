/*
 * Shows timed banner messages built from a text sprite and up to three digit sprites, with a scale
 * pop driven by one shared TweenScale. A digits call (type 3 for the aNumber1 set, type 4 for
 * aNumber3) stores the digit count in m_iLength and the animation phase in m_iPhase. The matching
 * text call (type 0 or 1) then arms the countdown. Tick is called repeatedly: at count 0 it starts
 * the grow tween, onFinish chains the following tweens through m_iPhase, at count 50 the shrink
 * starts, and after count 70 the message hides and reports through MessageOK.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game30 {
    public class Message: MonoBehaviour {
        
        private UISprite aText;
        private List<UISprite> aNumber1;
        private List<UISprite> aNumber3;
        public GameObject number1;
        public GameObject number3;

        /// <summary>
        /// One tween is reused for every pop step. Each step method rewrites its from, to and
        /// duration, and its finish callback is onFinish.
        /// </summary>
        private TweenScale m_WidgetScale;

        public delegate void VoidDelegate();
        /// <summary>
        /// Invoked on every tick from count 0 through 10 for types 0 and 1, but only when it is
        /// assigned.
        /// </summary>
        public VoidDelegate MessageShow;

        public delegate void intDelegate(int value);
        /// <summary>
        /// Receives m_iType once the message has run past count 70.
        /// </summary>
        public intDelegate MessageOK;

        private string sValue;
        /// <summary>
        /// Scratch vector reused for every position set in Show.
        /// </summary>
        private Vector2 m_Vec = new Vector2(0, 0);
        private int m_iCount;
        private int m_iType;
        /// <summary>
        /// Goes to 3 or 4 after a digits call, then to 5 or 6 and then to 99 or 100 as onFinish
        /// advances it. Phases 99 and 100 let Tick start the closing shrink.
        /// </summary>
        private int m_iPhase;
        /// <summary>
        /// Digit count, expected to be 1 to 3. It picks the text offset in SetScale and onFinish.
        /// </summary>
        private int m_iLength;
        private bool m_bTick;

        private int moveX;

        /// <summary>
        /// Must run before any other method. It wires onFinish to the tween and finds the child
        /// named aText. It then builds three sprites for each digit style, puts them all at depth
        /// 11 and hides them. ui needs a TweenScale on itself or in its children.
        /// </summary>
        public void initMessage(UIWidget ui) {
            m_WidgetScale = ui.GetComponentInChildren<TweenScale>();
            m_WidgetScale.SetOnFinished(onFinish);

            int i = 0;

            aText = transform.Find("aText").gameObject.GetComponent<UISprite>();
            aText.depth = 11;

            aNumber1 = new List<UISprite>();
            for (i = 0; i < 3; ++i) {
                GameObject oItem = GameObject.Instantiate(number1);
                oItem.transform.parent = gameObject.transform;
                oItem.transform.localScale = new Vector3(1, 1, 1);
                oItem.transform.localPosition = new Vector3(0.0f, -160, 0.0f);

                UISprite oObject = oItem.GetComponentInChildren<UISprite>();
                oObject.depth = 11;
                oObject.name = "aNumber1_" + i;
                aNumber1.Add(oObject);
            }

            aNumber3 = new List<UISprite>();
            for (i = 0; i < 3; ++i) {
                GameObject oItem = GameObject.Instantiate(number3);
                oItem.transform.parent = gameObject.transform;
                oItem.transform.localScale = new Vector3(1, 1, 1);
                oItem.transform.localPosition = new Vector3(0.0f, -170.0f, 0.0f);

                UISprite oObject = oItem.GetComponentInChildren<UISprite>();
                oObject.depth = 11;
                oObject.name = "aNumber3_" + i;
                aNumber3.Add(oObject);
            }

            Hide();
            
            m_bTick = false;
        }

        /// <summary>
        /// Types 0, 1 and 2 show the text sprite and arm Tick with the count reset to 0. Types 3
        /// and 4 only lay out digits and record m_iPhase and m_iLength; they leave m_iCount and
        /// m_bTick as they are.
        /// </summary>
        public void Show(int type, int number) {
            if (type == 0 || type == 1 || type == 2) {
                aText.gameObject.SetActive(true);
                
                if (type == 0) {
                    aText.spriteName = "Burst";
                    sValue = number.ToString();
                    // The text moves right as the digit count grows: number 12 gives x = 600 + 2 *
                    // 30 = 660.
                    m_Vec.x = 600 + sValue.Length * 30;
                    m_Vec.y = -385;

                    aText.transform.localPosition = m_Vec;
                } else if (type == 1) {
                    sValue = number.ToString();
                    aText.spriteName = "Round";
                    // Here the text moves left instead: number 12 gives x = 535 - 2 * 35 = 465.
                    m_Vec.x = 535 - sValue.Length * 35;
                    m_Vec.y = -385;
                    aText.transform.localPosition = m_Vec;
                } else if (type == 2) {
                    aText.alpha = 1;
                    aText.spriteName = "GameOver";
                    m_Vec.x = -1;
                    m_Vec.y = 44;
                    aText.transform.localPosition = m_Vec;
                    // Game over resets the scale to 1, because the closing shrink tween ends at
                    // zero width and height.
                    gameObject.transform.localScale = new Vector3(1, 1, 1);
                }

                aText.MakePixelPerfect();
                m_iType = type;
                m_iCount = 0;
                m_bTick = true;

                // Types 0 and 1 start invisible and Tick fades them in at count 0, while game over
                // shows at once. Tick skips both animation windows for type 2, so that type only
                // waits for count 70.
                if (type != 2) {
                    SetAlpha(0);
                } else {
                    SetAlpha(1);
                }
                
            } else if (type == 3) {
                sValue = number.ToString();
                // Sprites are filled in reverse, so index 0 holds the last digit: for 205,
                // aNumber1[2] gets 2, aNumber1[1] gets 0 and aNumber1[0] gets 5. number is
                // expected to have one to three digits, one for each of the three sprites.
                for (int i = 0; i < sValue.Length; i++) {
                    aNumber1[sValue.Length - 1 - i].spriteName = "Number1_" + sValue.Substring(i, 1);
                    aNumber1[i].gameObject.SetActive(true);
                }

                // Each digit count has a fixed layout. Index 0 is placed rightmost and each higher
                // digit sits 90 to 95 units further left; the text sprite moves as well.
                if (sValue.Length == 1) {
                    m_Vec.x = 680;
                    m_Vec.y = -385;
                    aText.transform.localPosition = m_Vec;

                    m_Vec.x = -145;
                    m_Vec.y = -390;
                    aNumber1[0].transform.localPosition = m_Vec;
                } else if (sValue.Length == 2) {
                    m_Vec.x = 630;
                    m_Vec.y = -385;
                    aText.transform.localPosition = m_Vec;

                    m_Vec.x = -100;
                    m_Vec.y = -390;
                    aNumber1[0].transform.localPosition = m_Vec;

                    m_Vec.x = -190;
                    aNumber1[1].transform.localPosition = m_Vec;
                } else if (sValue.Length == 3) {
                    m_Vec.x = 672;
                    m_Vec.y = -385;
                    aText.transform.localPosition = m_Vec;

                    m_Vec.x = -55;
                    m_Vec.y = -390;
                    aNumber1[0].transform.localPosition = m_Vec;

                    m_Vec.x = -150;
                    aNumber1[1].transform.localPosition = m_Vec;

                    m_Vec.x = -240;
                    aNumber1[2].transform.localPosition = m_Vec;
                }

                // Phase 3 makes onFinish use the aNumber1 text offsets 55, 95 and 145.
                m_iPhase = type;
                m_iLength = sValue.Length;
            } else if (type == 4) {
                sValue = number.ToString();
                for (int i = 0; i < sValue.Length; i++) {
                    aNumber3[sValue.Length - 1 - i].spriteName = "Number3_" + sValue.Substring(i, 1);
                    aNumber3[i].gameObject.SetActive(true);
                }

                // Each slot shifts 30 units right for every extra digit. With two digits, slot 0
                // lands at 247 and slot 1 at 174, while slot 2 at 104 stays hidden.
                m_Vec.x = 217 + (sValue.Length - 1) * 30;
                m_Vec.y = -380;
                aNumber3[0].transform.localPosition = m_Vec;

                m_Vec.x = 174 + (sValue.Length - 2) * 30;
                aNumber3[1].transform.localPosition = m_Vec;

                m_Vec.x = 134 + (sValue.Length - 3) * 30;
                aNumber3[2].transform.localPosition = m_Vec;

                m_iLength = sValue.Length;
                m_iPhase = type;
            }
        }

        /// <summary>
        /// Hides every sprite but leaves m_bTick unchanged, so a running Tick keeps counting.
        /// </summary>
        public void Hide() {
            for (int i = 0; i < 3; ++i) {
                aNumber1[i].gameObject.SetActive(false);
                aNumber3[i].gameObject.SetActive(false);
            }
            aText.gameObject.SetActive(false);
        }

        /// <summary>
        /// m_iType alone decides which digit set fades with the text: type 0 pairs with aNumber1
        /// and type 1 with aNumber3.
        /// </summary>
        public void SetAlpha(float value) {
            if (m_iType == 0) {
                aText.alpha = value;
                aNumber1[0].alpha = value;
                aNumber1[1].alpha = value;
                aNumber1[2].alpha = value;
            } else if (m_iType == 1) {
                aText.alpha = value;
                aNumber3[0].alpha = value;
                aNumber3[1].alpha = value;
                aNumber3[2].alpha = value;
            } else if (m_iType == 2) {
                aText.alpha = value;
            }
        }

        /// <summary>
        /// Values 0 and 99 use the aNumber1 text offsets, and 1 and 100 use the aNumber3 ones.
        /// Values 0 and 1 start the grow tween; 99 and 100 start the closing shrink. A length
        /// outside 1 to 3 leaves moveX at 0, and any other value only resets moveX.
        /// </summary>
        public void SetScale(float value, int length) {
            m_iLength = length;
            moveX = 0;

            if (value == 0) {
                if (length == 1) {
                    moveX = 55;
                } else if (length == 2) {
                    moveX = 95;
                } else if (length == 3) {
                    moveX = 145;
                }
                bigTypeboom(moveX); 

            } else if (value == 1) {
                if (length == 1) {
                    moveX = -43;
                } else if (length == 2) {
                    moveX = -78;
                } else if (length == 3) {
                    moveX = -120;
                }
                bigTypeboom(moveX);
            } else if (value == 99) {
                if (length == 1) {
                    moveX = 55;
                } else if (length == 2) {
                    moveX = 95;
                } else if (length == 3) {
                    moveX = 145;
                }
                narmalToSmallTypeboom(moveX);
            } else if (value == 100) {
                if (length == 1) {
                    moveX = -43;
                } else if (length == 2) {
                    moveX = -78;
                } else if (length == 3) {
                    moveX = -120;
                }
                narmalToSmallTypeboom(moveX);
            }
        }

        /// <summary>
        /// The grow step. It moves this object to x 640, at a height chosen by m_iType, puts the
        /// text at xPos, and drops every digit onto the same row while keeping its x. It then
        /// tweens the scale from (0,0,1) to 1.2 over 0.2 seconds.
        /// </summary>
        public void bigTypeboom(int xPos) {
            float y;
            if (m_iType == 0) {
                y = -356;
            } else {
                y = -326;
            }
            
            gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
            gameObject.transform.localScale = new Vector3(0, 0, 1);
            aText.transform.localPosition = new Vector3(xPos, 0, 0);

            for (int i = 0; i < 3; ++i) {
                if (m_iType == 0) {
                    aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x, 0, 0);
                } else if (m_iType == 1) {
                    aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x, 0, 0);
                }
            }
            
            m_WidgetScale.from = Vector3.forward;
            m_WidgetScale.to = new Vector3(1.2f, 1.2f, 1);
            m_WidgetScale.duration = 0.2f;
            m_WidgetScale.enabled = true;
            m_WidgetScale.style = UITweener.Style.Once;
            m_WidgetScale.method = UITweener.Method.Linear;
            m_WidgetScale.PlayForward();
        }

        /// <summary>
        /// Chains the pop. The first three calls freeze the tween at its current scale. Phase 3 or
        /// 4 then plays the step from 1.2 to 0.9 and moves to 5 or 6. Phase 5 or 6 plays the step
        /// from 0.9 to 1 and moves to 99 or 100. Phases 99 and 100 have no case, so the chain stops
        /// there until Tick starts the shrink at count 50.
        /// </summary>
        private void onFinish() {
            //.. Smallie Typeboom start
            m_WidgetScale.SetStartToCurrentValue();
            m_WidgetScale.SetEndToCurrentValue();
            m_WidgetScale.ResetToBeginning();

            moveX = 0;

            switch (m_iPhase) {
                case 3: //.. Small_Typeboom
                    m_iPhase = 5; //.. Normal_Tpeboom
                    if (m_iLength == 1) {
                        moveX = 55;
                    } else if (m_iLength == 2) {
                        moveX = 95;
                    } else if (m_iLength == 3) {
                        moveX = 145;
                    }
                    smallTypeboom(moveX);
                    break;
                case 4:
                    m_iPhase = 6; //.. Normal_Tpeboom
                    if (m_iLength == 1) {
                        moveX = -43;
                    } else if (m_iLength == 2) {
                        moveX = -78;
                    } else if (m_iLength == 3) {
                        moveX = -120;
                    }
                    smallTypeboom(moveX);
                    break;
                case 5:
                    m_iPhase = 99;
                    if (m_iLength == 1) {
                        moveX = 55;
                    } else if (m_iLength == 2) {
                        moveX = 95;
                    } else if (m_iLength == 3) {
                        moveX = 145;
                    }
                    narmalTypeboom(moveX);
                    break;
                case 6:
                    m_iPhase = 100;
                    if (m_iLength == 1) {
                        moveX = -43;
                    } else if (m_iLength == 2) {
                        moveX = -78;
                    } else if (m_iLength == 3) {
                        moveX = -120;
                    }
                    narmalTypeboom(moveX);
                    break;
            }
        }

        /// <summary>
        /// Same layout as bigTypeboom; only the tween differs, going from 1.2 down to 0.9 in 0.2
        /// seconds.
        /// </summary>
        public void smallTypeboom(int xPos) {
            float y;
            if (m_iType == 0) {
                y = -356;
            } else {
                y = -326;
            }

            gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
            gameObject.transform.localScale = new Vector3(0, 0, 1);
            aText.transform.localPosition = new Vector3(xPos, 0, 0);

            for (int i = 0; i < 3; ++i) {
                if (m_iType == 0) {
                    aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x, 0, 0);
                } else if (m_iType == 1) {
                    aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x, 0, 0);
                }
            }

            m_WidgetScale.from = new Vector3(1.2f, 1.2f, 1);
            m_WidgetScale.to = new Vector3(0.9f, 0.9f, 1);
            m_WidgetScale.duration = 0.2f;
            m_WidgetScale.enabled = true;
            m_WidgetScale.style = UITweener.Style.Once;
            m_WidgetScale.method = UITweener.Method.Linear;
            m_WidgetScale.PlayForward();
        }

        /// <summary>
        /// Settles the scale from 0.9 to 1 in 0.1 seconds, which is the last step of the grow
        /// chain.
        /// </summary>
        public void narmalTypeboom(int xPos) {
            float y;
            if (m_iType == 0) {
                y = -356;
            } else {
                y = -326;
            }

            gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
            gameObject.transform.localScale = new Vector3(0, 0, 1);
            aText.transform.localPosition = new Vector3(xPos, 0, 0);

            for (int i = 0; i < 3; ++i) {
                if (m_iType == 0) {
                    aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x, 0, 0);
                } else if (m_iType == 1) {
                    aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x, 0, 0);
                }
            }

            m_WidgetScale.from = new Vector3(0.9f, 0.9f, 1);
            m_WidgetScale.to = new Vector3(1, 1, 1);
            m_WidgetScale.duration = 0.1f;
            m_WidgetScale.enabled = true;
            m_WidgetScale.style = UITweener.Style.Once;
            m_WidgetScale.method = UITweener.Method.Linear;
            m_WidgetScale.PlayForward();
        }

        /// <summary>
        /// The closing shrink, started from Tick at count 50: the scale goes from 1 to (0,0,1) in
        /// 0.3 seconds. When onFinish runs afterwards, it finds phase 99 or 100 and does nothing.
        /// </summary>
        public void narmalToSmallTypeboom(int xPos) {
            float y;
            if (m_iType == 0) {
                y = -356;
            } else {
                y = -326;
            }

            gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
            gameObject.transform.localScale = new Vector3(0, 0, 1);
            aText.transform.localPosition = new Vector3(xPos, 0, 0);

            for (int i = 0; i < 3; ++i) {
                if (m_iType == 0) {
                    aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x, 0, 0);
                } else if (m_iType == 1) {
                    aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x, 0, 0);
                }
            }

            m_WidgetScale.from = Vector3.one;
            m_WidgetScale.to = Vector3.forward;
            m_WidgetScale.duration = 0.3f;
            m_WidgetScale.enabled = true;
            m_WidgetScale.style = UITweener.Style.Once;
            m_WidgetScale.method = UITweener.Method.Linear;
            m_WidgetScale.PlayForward();
        }

        /// <summary>
        /// Advances the message by one count per call, starting from 0. For types 0 and 1, counts
        /// 0–10 hold the pop-in and counts 50–70 the shrink, and count 71 ends the message.
        /// MessageOK is invoked without a null check, so it has to be assigned before that point.
        /// </summary>
        public void Tick() {
            if (m_bTick == true) {
                if (m_iCount > 70) {
                    m_bTick = false;
                    Hide();
                    MessageOK(m_iType);
                } else if (m_iCount >= 0 && m_iCount <= 10 && m_iType != 2) {
                    if (m_iCount == 0) {
                        SetAlpha(1);
                        if (m_iType == 0) {
                            // The grow starts only at count 0. Its length comes from the earlier
                            // digits call, because Show never sets m_iLength for types 0 and 1.
                            SetScale(0, m_iLength);
                        } else if (m_iType == 1) {
                            SetScale(1, m_iLength);
                        }
                    }

                    if (MessageShow != null) {
                        MessageShow();
                    }
                } else if (m_iCount >= 50 && m_iCount <= 70 && m_iType != 2) {
                    if ( m_iCount == 50) {
                        // The shrink runs only if onFinish has reached phase 99 or 100, which
                        // means the whole grow chain finished before count 50.
                        if (m_iPhase == 99 || m_iPhase == 100) {
                            SetScale(m_iPhase, m_iLength);
                        }
                    }
                }
                m_iCount++;
            }
        }
    }
}

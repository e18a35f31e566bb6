/*
 * Drives a strip of 20 LED sprites, four per reel for five reels, each LED having a red and a blue
 * sprite under LED_Red and LED_Blue. The public methods only seed per-LED arrays and set
 * m_LEDstatus. Update then advances the chosen animation one step per frame for all 20 LEDs. Some
 * modes change m_LEDstatus on their own: RESET goes to NO_ACTION and START goes to FLUSH. A reel's
 * group shows blue when it is flagged in the bool array given to InitLED or ShowLightLED.
 * runningIndex is a frame counter shared by the WAIT and START sequences.
 */
using UnityEngine;

namespace Game40
{
    public class LED : MonoBehaviour
    {
        //------------ Define -------------
        public enum enuLEDstatus
        {
            /// <summary>
            /// These values serve two roles: m_LEDstatus holds the strip-wide mode read by Update's
            /// switch, while ledState reuses NO_ACTION, WAIT_OFF and WAIT_ON as each LED's
            /// breathing phase in IDLE.
            /// </summary>
            NO_ACTION = 0,
            WAIT_OFF,
            WAIT_ON,
            FLUSH,
            RESET,
            WAIT,
            IDLE,
            START,
        }
        //---------------------------------

        //------------ Public -------------
        [HideInInspector]
        public enuLEDstatus m_LEDstatus;
        //---------------------------------

        //------------- Local -------------
        private UISprite[] m_Red = new UISprite[20];
        /// <summary>
        /// Both arrays are indexed 0 to 19, with reel r owning indices r*4 to r*4+3, so reel 2 owns
        /// 8 to 11.
        /// </summary>
        private UISprite[] m_Blue = new UISprite[20];
        /// <summary>
        /// Alpha step per frame in FLUSH; set to 0.4 when START hands over to FLUSH and lowered to
        /// 0.1 by startRoll.
        /// </summary>
        private float flushRate;
        /// <summary>
        /// Set to -10 by ShowLightLED and ShowWaitLED and raised by one per frame after LED 19 is
        /// handled; its range selects the WAIT or START phase.
        /// </summary>
        private int runningIndex;

        /// <summary>
        /// Per-LED breathing phase, used only in IDLE: NO_ACTION is steady, WAIT_OFF is dimming,
        /// WAIT_ON is brightening.
        /// </summary>
        private enuLEDstatus[] ledState = new enuLEDstatus[20];

        /// <summary>
        /// Per-LED blink counter. In START, 0 and 2 mean rising to full and 1 means falling to
        /// zero; in FLUSH only its parity matters, with even rising and odd falling, and it grows
        /// by one at each turn.
        /// </summary>
        private int[] isLedTurnOn = new int[20];
        /// <summary>
        /// Random per-LED offset from 0 to 15, set by ShowLightLED; in START an LED starts blinking
        /// once runningIndex reaches 20 plus this value.
        /// </summary>
        private int[] ledTurnOnTime = new int[20];
        //---------------------------------

        //------------ LocalVal -----------
        private int i;
        /// <summary>
        /// Loop counters kept as fields; Update uses ii and jj, while the public methods use i and
        /// j.
        /// </summary>
        private int j;
        private int ii;
        private int jj;
        //---------------------------------

        void Awake()
        {
            //Load All LEDs
            for(i = 0; i<20; ++i)
            {
                // Children must be named LED_Red/led0 to led19 and LED_Blue/led0 to led19; if one
                // is missing, Find returns null and the GetComponent call throws.
                m_Red[i] = transform.Find("LED_Red/led" + i.ToString()).GetComponent<UISprite>();
                m_Blue[i] = transform.Find("LED_Blue/led" + i.ToString()).GetComponent<UISprite>();
                // Every LED starts red at 0.8 alpha with blue hidden, and the strip starts in IDLE
                // breathing.
                m_Red[i].alpha = 0.8f;
                m_Red[i].gameObject.SetActive(true);
                m_Blue[i].alpha = 0.8f;
                m_Blue[i].gameObject.SetActive(false);
            }
            m_LEDstatus = enuLEDstatus.IDLE;
		}
        

		// Use this for initialization
		public void InitLED (bool[] e_WildLightData) 
        {
            // Clears the breathing and blink state so that IDLE restarts with every LED steady at
            // 0.8.
            for (i = 0; i < 20; ++i)
            {
                m_Red[i].alpha = 0.8f;
                m_Blue[i].alpha = 0.8f;
                ledState[i] = enuLEDstatus.NO_ACTION;
                isLedTurnOn[i] = 0;
            }

            // e_WildLightData needs at least five entries, one per reel. A true entry shows that
            // reel's four LEDs in blue and hides the red ones; a false entry does the reverse.
            // Example: entry 1 true makes indices 4 to 7 blue.
            for(i = 0; i < 5; ++i)
            {
                if(e_WildLightData[i])
                {
                    for(j = 0; j< 4; ++j)
                    {
                        m_Blue[i*4 + j].gameObject.SetActive(true);
                        m_Red[i * 4 + j].gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (j = 0; j < 4; ++j)
                    {
                        m_Blue[i * 4 + j].gameObject.SetActive(false);
                        m_Red[i * 4 + j].gameObject.SetActive(true);
                    }
                }
            }

            runningIndex = 0;

            m_LEDstatus = enuLEDstatus.IDLE;
		}

        /// <summary>
        /// Runs the current mode for each of the 20 LEDs in turn. Because m_LEDstatus and
        /// runningIndex can change inside the loop, later LEDs in the same frame may see the new
        /// values. NO_ACTION and the other unlisted modes have no case, so the LEDs keep their last
        /// alpha.
        /// </summary>
        private void Update()
        {
            for(ii = 0; ii<20; ++ii)
            {
                switch(m_LEDstatus)
                {
                    // Each LED breathes on whichever colour is active. A steady LED starts a dip
                    // with a chance of 7 in 101 per frame, since Range(0,101) yields 0 to 100. It
                    // then falls by 0.03 per frame to 0.3 and climbs back to 0.8, which from 0.8
                    // takes about 17 frames down and 17 up.
                    case enuLEDstatus.IDLE:
                        if (m_Blue[ii].gameObject.activeSelf)
                        {
                            if (ledState[ii] == enuLEDstatus.NO_ACTION)
                            {
                                if (Random.Range(0,101) < 7)
                                {
                                    m_Blue[ii].alpha -= 0.03f;
                                    ledState[ii] = enuLEDstatus.WAIT_OFF;
                                }
                            }
                            else if (ledState[ii] == enuLEDstatus.WAIT_OFF)
                            {
                                if (m_Blue[ii].alpha <= 0.3f)
                                {
                                    m_Blue[ii].alpha = 0.3f;
                                    ledState[ii] = enuLEDstatus.WAIT_ON;
                                }
                                else
                                {
                                    m_Blue[ii].alpha -= 0.03f;
                                }
                            }
                            else if (ledState[ii] == enuLEDstatus.WAIT_ON)
                            {
                                if (m_Blue[ii].alpha >= 0.8f)
                                {
                                    m_Blue[ii].alpha = 0.8f;
                                    ledState[ii] = enuLEDstatus.NO_ACTION;
                                }
                                else
                                {
                                    m_Blue[ii].alpha += 0.03f;
                                }
                            }
                        }
                        else
                        {
                            if (ledState[ii] == enuLEDstatus.NO_ACTION)
                            {
                                if (UnityEngine.Random.Range(0, 101) < 7)
                                {
                                    m_Red[ii].alpha -= 0.03f;
                                    ledState[ii] = enuLEDstatus.WAIT_OFF;
                                }
                            }
                            else if (ledState[ii] == enuLEDstatus.WAIT_OFF)
                            {
                                if (m_Red[ii].alpha <= 0.3f)
                                {
                                    m_Red[ii].alpha = 0.3f;
                                    ledState[ii] = enuLEDstatus.WAIT_ON;
                                }
                                else
                                {
                                    m_Red[ii].alpha -= 0.03f;
                                }
                            }
                            else if (ledState[ii] == enuLEDstatus.WAIT_ON)
                            {
                                if (m_Red[ii].alpha >= 0.8f)
                                {
                                    m_Red[ii].alpha = 0.8f;
                                    ledState[ii] = enuLEDstatus.NO_ACTION;
                                }
                                else
                                {
                                    m_Red[ii].alpha += 0.03f;
                                }
                            }
                        }
                        break;
                    // Pulses the red sprites on a cycle set by runningIndex. Below -1, alpha
                    // decays by ten percent per frame. At -1 it is cut to 0. From 0 to 4 it climbs
                    // 0.1 per frame, to about 0.5. From 5 to 9 it falls back by 0.1 per frame.
                    case enuLEDstatus.WAIT:
                        if (runningIndex < -1)
                        {
                            if (m_Red[ii].alpha > 0.0f)
                            {
                                m_Red[ii].alpha *= 0.9f;
                            }
                        }
                        else if (runningIndex == -1)
                        {
                            m_Red[ii].alpha = 0.0f;
                        }
                        else if (runningIndex >= 0 && runningIndex < 5)
                        {
                            if (m_Red[ii].alpha < 1.0f)
                            {
                                m_Red[ii].alpha += 0.1f;
                            }
                            else if (m_Red[ii].alpha > 1.0f)
                            {
                                m_Red[ii].alpha = 1.0f;
                            }
                        }
                        else if (runningIndex >= 5 && runningIndex < 10)
                        {
                            if (m_Red[ii].alpha > 0.0f)
                            {
                                m_Red[ii].alpha -= 0.1f;
                            }
                            else if (m_Red[ii].alpha < 0.0f)
                            {
                                m_Red[ii].alpha = 0.0f;
                            }
                        }
                        else if (runningIndex >= 10 && runningIndex < 32)
                        {

                            if (runningIndex >= (20 + ledTurnOnTime[ii]))
                            {
                                if (isLedTurnOn[ii] == 0 || isLedTurnOn[ii] == 2)
                                {
                                    if ((m_Red[ii].alpha + 0.25f) > 1)
                                    {
                                        m_Red[ii].alpha = 1.0f;
                                        m_Red[ii].alpha = 1.0f;
                                        isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                                    }
                                    else
                                    {
                                        m_Red[ii].alpha += 0.25f;
                                        m_Red[ii].alpha += 0.25f;
                                    }
                                }
                                else if (isLedTurnOn[ii] == 1)
                                {
                                    if ((m_Red[ii].alpha - 0.25f) < 0)
                                    {
                                        m_Red[ii].alpha = 0.0f;
                                        m_Red[ii].alpha = 0.0f;
                                        isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                                    }
                                    else
                                    {
                                        m_Red[ii].alpha -= 0.25f;
                                        m_Red[ii].alpha -= 0.25f;
                                    }
                                }
                            }

                            // Reaching 10 sends runningIndex back to -10 while the first LED is
                            // being handled. The other LEDs in that frame therefore take the decay
                            // branch, and after the increment below the WAIT pulse repeats every
                            // 20 frames.
                            runningIndex = -10;
                        }
                        // The counter advances only after the last LED, so all 20 LEDs see the
                        // same step within a frame.
                        if (ii == 19)
                            runningIndex++;
                        break;
                    // Runs the same decay and pulse as WAIT up to runningIndex 10. After that,
                    // each LED blinks once its own threshold is reached, and from 32 on the strip
                    // switches to FLUSH.
                    case enuLEDstatus.START:
                        if (runningIndex < -1)
                        {
                            if (m_Red[ii].alpha > 0.0f)
                            {
                                m_Red[ii].alpha *= 0.9f;
                            }
                        }
                        else if (runningIndex == -1)
                        {
                            m_Red[ii].alpha = 0.0f;
                        }
                        else if (runningIndex >= 0 && runningIndex < 5)
                        {
                            if (m_Red[ii].alpha < 1.0f)
                            {
                                m_Red[ii].alpha += 0.1f;
                            }
                            else if (m_Red[ii].alpha > 1.0f)
                            {
                                m_Red[ii].alpha = 1.0f;
                            }
                        }
                        else if (runningIndex >= 5 && runningIndex < 10)
                        {
                            if (m_Red[ii].alpha > 0.0f)
                            {
                                m_Red[ii].alpha -= 0.1f;
                            }
                            else if (m_Red[ii].alpha < 0.0f)
                            {
                                m_Red[ii].alpha = 0.0f;
                            }
                        }
                        else if (runningIndex >= 10 && runningIndex < 32)
                        {

                            // The threshold 20 + ledTurnOnTime spans 20 to 35, while this branch
                            // covers runningIndex 10 to 31.
                            if (runningIndex >= (20 + ledTurnOnTime[ii]))
                            {
                                // Each step adds or subtracts 0.25 twice, 0.5 per frame. Phases 0
                                // and 2 rise until one more 0.25 would pass 1, then clamp to 1 and
                                // advance; from 0 that gives 0.5, 1.0, then clamp and move to
                                // phase 1. Phase 1 falls the same way to 0. Phase 3 has no branch,
                                // so the LED stays lit.
                                if (isLedTurnOn[ii] == 0 || isLedTurnOn[ii] == 2)
                                {
                                    if ((m_Red[ii].alpha + 0.25f) > 1)
                                    {
                                        m_Red[ii].alpha = 1.0f;
                                        m_Red[ii].alpha = 1.0f;
                                        isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                                    }
                                    else
                                    {
                                        m_Red[ii].alpha += 0.25f;
                                        m_Red[ii].alpha += 0.25f;
                                    }
                                }
                                else if (isLedTurnOn[ii] == 1)
                                {
                                    if ((m_Red[ii].alpha - 0.25f) < 0)
                                    {
                                        m_Red[ii].alpha = 0.0f;
                                        m_Red[ii].alpha = 0.0f;
                                        isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                                    }
                                    else
                                    {
                                        m_Red[ii].alpha -= 0.25f;
                                        m_Red[ii].alpha -= 0.25f;
                                    }
                                }
                            }
                        }
                        else if (ii == 19)
                        {
                            // Reached on LED 19 of the first frame with runningIndex at 32 or
                            // more, about 43 frames after ShowLightLED. Every LED gets an odd
                            // phase, so FLUSH starts by dimming, and red sprites are hidden
                            // wherever blue is active, so those LEDs show blue.
                            for (jj = 0; jj < 20; ++jj)
                            {
                                isLedTurnOn[jj] = 1;

                                if (m_Blue[jj].gameObject.activeSelf)
                                {
                                    m_Red[jj].gameObject.SetActive(false);
                                }
                            }
                            m_LEDstatus = enuLEDstatus.FLUSH;
                            flushRate = 0.4f;
                        }
                        if (ii == 19)
                            runningIndex++;
                        break;
                    // Swings each red alpha between 0.4 and 1 by flushRate per frame, bumping
                    // isLedTurnOn at each bound. With rate 0.4 from 1: 0.6, then 0.4 (clamped),
                    // 0.8, then 1 (clamped).
                    case enuLEDstatus.FLUSH:
                        if ((isLedTurnOn[ii] % 2) == 0)
                        {
                            if ((m_Red[ii].alpha + flushRate) > 1)
                            {
                                m_Red[ii].alpha = 1.0f;
                                isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                            }
                            else
                            {
                                m_Red[ii].alpha += flushRate;
                            }

                        }
                        else
                        {
                            if ((m_Red[ii].alpha - flushRate) < 0.4f)
                            {
                                m_Red[ii].alpha = 0.4f;
                                isLedTurnOn[ii] = isLedTurnOn[ii] + 1;
                            }
                            else
                            {
                                m_Red[ii].alpha -= flushRate;
                            }
                        }
                        // Blue follows red 0.2 brighter, so reels shown in blue flash in step even
                        // though their red sprite is hidden.
                        m_Blue[ii].alpha = m_Red[ii].alpha + 0.2f;
                        break;
                    // Fades active blue sprites by 0.1 per frame and hides each one when it
                    // reaches 0. After LED 19, the strip goes to NO_ACTION once no blue sprite is
                    // active; NormalGame waits for that value before calling ShowWaitLED.
                    case enuLEDstatus.RESET:
                        if (m_Blue[ii].gameObject.activeSelf)
                        {
                            if ((m_Blue[ii].alpha - 0.1f) > 0)
                            {
                                m_Blue[ii].alpha -= 0.1f;
                            }
                            else
                            {
                                m_Blue[ii].alpha = 0.0f;
                                m_Blue[ii].gameObject.SetActive(false);
                            }
                        }

                        if (ii == 19)
                        {
                            for (jj = 0; jj < 20; ++jj)
                            {
                                if (m_Blue[jj].gameObject.activeSelf)
                                {
                                    // Setting jj past 20 ends the scan at the first active blue
                                    // sprite, so the check below sees 20 only when none is active.
                                    jj = 100;
                                }
                            }
                            if(jj == 20)
                            {
                                m_LEDstatus = enuLEDstatus.NO_ACTION;
                            }
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// Called by NormalGame when reel 0 is handled in ROLLING. It lowers the FLUSH step to 0.1,
		/// which stretches a sweep from 1 to 0.4 to six frames, and sets a starting red alpha.
		/// </summary>
		public void startRoll(){
            flushRate = 0.1f;
            for (i = 0; i < 20; ++i)
            {
                if (j % 2 == 0)
                {
                    m_Red[i].alpha = 0.7f;
                }
                else
                {
                    m_Red[i].alpha = 1f;
                }
            }
		}

        /// <summary>
        /// Shows every red LED at full alpha and hides every blue one. The RESET case then finds no
        /// active blue sprite, so m_LEDstatus reaches NO_ACTION on the next Update unless blue
        /// sprites are turned on in between.
        /// </summary>
        public void Reset()
        {
            for (i = 0; i < 20; ++i)
            {
                m_Red[i].gameObject.SetActive(true);
                m_Red[i].alpha = 1.0f;
                m_Blue[i].gameObject.SetActive(false);
                m_Blue[i].alpha = 0.0f;
            }

             m_LEDstatus = enuLEDstatus.RESET;
        }

        //--------------------------------Light on--------------------------------
        public void ShowLightLED(bool[] e_IsChangeAllWild)
        {
            // Starting at -10 lets the ten-frame decay run before the pulse and the blink phases.
            runningIndex = -10;

            for (i = 0; i < 5; ++i)
            {
                // e_IsChangeAllWild needs five entries. A flagged reel gets its blue sprites
                // activated at alpha 0, so they stay dark until FLUSH sets them to the red alpha
                // plus 0.2. Every LED gets a fresh offset from 0 to 15, since the int Range
                // excludes 16, and blink phase 0.
                if (e_IsChangeAllWild[i])
                {
                    for (j = 0; j < 4; ++j)
                    {
                        ledTurnOnTime[i * 4 + j] = UnityEngine.Random.Range(0, 16);
                        m_Blue[i * 4 + j].gameObject.SetActive(true);
                        m_Blue[i * 4 + j].alpha = 0.0f;
                        isLedTurnOn[i * 4 + j] = 0;
                    }
                }
                else
                {
                    for (j = 0; j < 4; ++j)
                    {
                        ledTurnOnTime[i * 4 + j] = UnityEngine.Random.Range(0, 16);
                        isLedTurnOn[i * 4 + j] = 0;
                    }
                }
            }

            // Checks the first LED of each reel (indices 0, 4, 8, 12 and 16) to choose the sound,
            // reading the sprites' current active state.
            if (m_Blue[0].gameObject.activeSelf 
                || m_Blue[4].gameObject.activeSelf
                || m_Blue[8].gameObject.activeSelf
                || m_Blue[12].gameObject.activeSelf
                || m_Blue[16].gameObject.activeSelf)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLight_2);
            }
            else
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLight_1);
            }

            m_LEDstatus = enuLEDstatus.START;
        }

        public void ShowWaitLED()
        {
            // Restarts the WAIT pulse from its decay phase.
            runningIndex = -10;
            m_LEDstatus = enuLEDstatus.WAIT;
        }

        //--------------------------------Light off--------------------------------
        public void EndLED()
        {
            // Returns to IDLE breathing. ledState keeps its last values, so an LED left mid-dip
            // resumes from the alpha it has now.
            m_LEDstatus = enuLEDstatus.IDLE;
        }
    }
}

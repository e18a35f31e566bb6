/*
 * Drives a frame of LED sprites: sixteen strip lights, four on each side, plus four corner lights,
 * each paired with a hidden animated copy on a second panel. initLed must run first: it builds
 * every sprite, fills the lists and then calls Hide, which turns everything off and sets mode 0.
 * One of Mode1 to Mode5 then picks a lighting pattern and a random starting color 0–4. Repeated
 * calls to tick from outside advance all animations and, every m_iSpeed calls, apply one step of
 * the current pattern. Show colors a single light and flags it in aRecord, and the blinking mode 3
 * reads those flags back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

namespace Game28
{
    public class Led : MonoBehaviour
    {
        /// <summary>
        /// Cloned once per light onto LedPanel; the clone's child UISprite becomes the static
        /// light.
        /// </summary>
        public GameObject aStripLedUnit;
        /// <summary>
        /// Cloned once per light onto LedAniPanel; the clone's child UISprite carries the light's
        /// CAnimate overlay.
        /// </summary>
        public GameObject aStripAniUnit;
        /// <summary>
        /// Static strip sprites by index: 0–3 the column at x 152, 4–7 the top row, 8–11 the column
        /// at x 685, 12–15 the bottom row, as placed in initLed.
        /// </summary>
        public List<UISprite> aStripLed;

        /// <summary>
        /// Four corner sprites, indexed 0–3 in the order of the ax, ay and ar tables in initLed.
        /// </summary>
        public List<UISprite> aArcLed;

        /// <summary>
        /// Animated overlays, one per strip sprite at the same index.
        /// </summary>
        public List<CAnimate> aLedAni;
        public List<CAnimate> aArcAniLed;

        /// <summary>
        /// One flag per light that Show has colored since the last disable: 0–15 are strips, 16–19
        /// corners; mode 3 blinks only flagged lights.
        /// </summary>
        public List<bool> aRecord;

        /// <summary>
        /// Active pattern; 0 has no case in tick's switch, so in mode 0 only the animations
        /// advance.
        /// </summary>
        private int m_iMode = 0;
        private int m_iColor = 0;
        /// <summary>
        /// Counts tick calls; it gates each step through m_iSpeed and is the phase source in modes
        /// 2 and 4.
        /// </summary>
        private int m_iCount = 0;
        /// <summary>
        /// tick applies the pattern only when m_iCount is a multiple of this; every assignment in
        /// this class gives it a nonzero value, so the modulo never divides by zero.
        /// </summary>
        private int m_iSpeed = 1;
        /// <summary>
        /// Length of the phase cycle in modes 2 and 4.
        /// </summary>
        private int m_iSpeed2 = 0;


        /// <summary>
        /// Must be called before any other method, because every list is created here; if the
        /// LedPanel or LedAniPanel child is missing, Find returns null and the chained call throws.
        /// </summary>
        public void initLed()
        {
            UIWidget backG1 = gameObject.transform.Find("LedPanel").gameObject.GetComponent<UIWidget>();
            UIWidget backG2 = gameObject.transform.Find("LedAniPanel").gameObject.GetComponent<UIWidget>();

            aLedAni = new List<CAnimate>();
            aStripLed = new List<UISprite>();
            // X positions of the four top-row strips, indices 4–7.
            List<float> aStripLedX = new List<float>() { 191f, 319f, 449f, 578f };
            for (int i = 0; i < 16; i++)
            {
                GameObject ledObj = Instantiate(aStripLedUnit);
                ledObj.transform.parent = backG1.transform;
                ledObj.transform.localScale = new Vector3(1f, 1f, 1f);
                // Places the clone itself; each child sprite's own localPosition is set below
                // according to its side.
                ledObj.transform.localPosition = new Vector3(-289f, 261f, 0f);
                UISprite sprite = ledObj.GetComponentInChildren<UISprite>();
                sprite.name += i.ToString();
                sprite.spriteName = "led1";
                sprite.width = 23;
                sprite.height = 63;
                sprite.depth = 7;

                GameObject aniObj = Instantiate(aStripAniUnit);
                aniObj.transform.parent = backG2.transform;
                aniObj.transform.localScale = new Vector3(1f, 1f, 1f);
                aniObj.transform.localPosition = new Vector3(-289f, 261f, 0f);
                UISprite aniSprite = aniObj.GetComponentInChildren<UISprite>();
                aniSprite.name = "ledani" + i.ToString();
                aniSprite.spriteName = "Ledblue_1";
                aniSprite.width = 23;
                aniSprite.height = 63;
                // Overlays start hidden and are only activated by Show in mode 3.
                aniSprite.gameObject.SetActive(false);
                aniSprite.depth = 8;

                if (i < 4)
                {
                    // Indices 0–3 form a column at x 152 stepping down 129 units, e.g. i = 2 gives
                    // y = -25 - 258 = -283.
                    sprite.transform.localPosition = new Vector3(152f, -25f + i * -129f, 0f);
                    aniSprite.transform.localPosition = new Vector3(152f, -25f + i * -129f, 0f);
                }
                else if (i >= 4 && i <= 7)  // 上方灯条
                {
                    sprite.transform.localPosition = new Vector3(aStripLedX[i - 4], -6f, 0f);
                    sprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                    aniSprite.transform.localPosition = new Vector3(aStripLedX[i - 4], -6.5f, 0f);
                    aniSprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                }
                else if (i >= 8 && i <= 11)
                {
                    // Indices 8–11 form a column at x 685, rotated 180, stepping down 128, e.g. i
                    // = 9 gives y = -90 - 128 = -218.
                    sprite.transform.localPosition = new Vector3(685f, -90f + (i - 8) * -128f, 0f);
                    sprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    aniSprite.transform.localPosition = new Vector3(685f, -90f + (i - 8) * -128f, 0f);
                    aniSprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                }
                else if (i >= 12 && i <= 15) // 下方灯条
                {
                    // Indices 12–15 form a row at y -498, e.g. i = 13 gives x = 128 + 255 = 383;
                    // bottom strips and their overlays drop to depth 4.
                    sprite.transform.localPosition = new Vector3((i - 12) * 128f + 255f, -498f, 0f);
                    sprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                    sprite.depth = 4;
                    aniSprite.transform.localPosition = new Vector3((i - 12) * 128f + 255f, -498f, 0f);
                    aniSprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                    aniSprite.depth = 4;
                }

                aStripLed.Add(sprite);
                // Each overlay starts with the frame list from getName(1, 1) and play points 2, 4,
                // 6 and is stopped at once; Show later swaps in the frames for the chosen color
                // through setPicStr before playing.
                List<string> aName = getName(1, 1);
                List<int> aPlayPoint = new List<int>() { 2, 4, 6 };
                CAnimate ledAni = aniSprite.gameObject.AddComponent<CAnimate>();
                ledAni.setInitAnimate(aniSprite, aName, true, aPlayPoint);
                ledAni.setSize(1.085f);
                ledAni.stop();
                aLedAni.Add(ledAni);
            }

            aArcLed = new List<UISprite>();
            aArcAniLed = new List<CAnimate>();
            // Corner tables are read together by index: corner i sits at (ax[i], ay[i]) with z
            // rotation ar[i].
            List<float> ax = new List<float>() { 190f, 644f, 644f, 190f };
            List<float> ay = new List<float>() { -22f, -22f, -480f, -480f };
            List<float> ar = new List<float>() { 180f, -270f, 0f, -90f };
            for (int i = 0; i < 4; i++)
            {
                GameObject ledObj = Instantiate(aStripLedUnit);
                ledObj.transform.parent = backG1.transform;
                ledObj.transform.localScale = new Vector3(1f, 1f, 1f);
                ledObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                UISprite sprite = ledObj.GetComponentInChildren<UISprite>();
                sprite.name = "aArcLed" + i;
                sprite.spriteName = "led6";
                sprite.width = 54;
                sprite.height = 54;
                sprite.transform.localPosition = new Vector3(ax[i], ay[i], 0f);
                sprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, ar[i]));
                // The first two corners sit at depth 8 and the last two at depth 4, like the
                // bottom strips.
                if (i <= 1)
                {
                    sprite.depth = 8;
                }
                else
                {
                    sprite.depth = 4;
                }
                aArcLed.Add(sprite);

                GameObject aniObj = Instantiate(aStripAniUnit);
                aniObj.transform.parent = backG2.transform;
                aniObj.transform.localScale = new Vector3(1f, 1f, 1f);
                aniObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                UISprite aniSprite = aniObj.GetComponentInChildren<UISprite>();
                aniSprite.name = "ArcAniLed" + i;
                aniSprite.spriteName = "Ledblueball_1";
                aniSprite.width = 54;
                aniSprite.height = 54;
                aniSprite.gameObject.SetActive(false);
                aniSprite.transform.localPosition = new Vector3(ax[i], ay[i], 0f);
                aniSprite.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, ar[i]));
                if (i <= 1)
                {
                    aniSprite.depth = 8;
                }
                else
                {
                    aniSprite.depth = 4;
                }

                List<string> aName = getName(1, 1);
                List<int> aPlayPoint = new List<int>() { 2, 4, 6 };
                CAnimate ledAni = aniSprite.gameObject.AddComponent<CAnimate>();
                ledAni.setInitAnimate(aniSprite, aName, true, aPlayPoint);
                ledAni.setSize(1.085f);
                ledAni.stop();
                aArcAniLed.Add(ledAni);
            }

            // Twenty flags: sixteen strips followed by four corners.
            aRecord = new List<bool>();
            for (int i = 0; i < 20; i++)
            {
                aRecord.Add(false);
            }

            // Leaves every light off and the mode at 0 until a Mode method is called.
            Hide();
        }

        /// <summary>
        /// Type 1 is a strip at position 0–15 and type 2 a corner at 0–3; any other type does
        /// nothing. Color 0–4 maps to sprites led1–led5 for strips and led6–led10 for corners, e.g.
        /// Show(2, 3, 1) sets corner 1 to led9 and flags aRecord[17]. Show does not activate the
        /// static sprite itself; only in mode 3 does it also start the matching overlay with that
        /// color's frames.
        /// </summary>
        public void Show(int type, int color, int position)
        {
            if (type == 1)
            {
                aStripLed[position].spriteName = "led" + (color + 1);
                aRecord[position] = true;
                if (m_iMode == 3)
                {
                    List<string> aName = getName(type, color);
                    aLedAni[position].setPicStr(aName);
                    aLedAni[position].gameObject.SetActive(true);
                    aLedAni[position].play();
                }
            }
            else if (type == 2)
            {
                aArcLed[position].spriteName = "led" + (color + 6);
                aRecord[position + 16] = true;
                if (m_iMode == 3)
                {
                    List<string> aName = getName(type, color);
                    aArcAniLed[position].setPicStr(aName);
                    aArcAniLed[position].gameObject.SetActive(true);
                    aArcAniLed[position].play();
                }
            }
        }

        /// <summary>
        /// Builds three frame names, a color prefix followed by 1, 2 and 3, e.g. getName(2, 0)
        /// gives Ledyellowball_1, Ledyellowball_2, Ledyellowball_3. Colors outside 0–3 fall to the
        /// green prefix, and a type other than 1 or 2 leaves the prefix empty, giving just 1, 2, 3.
        /// </summary>
        public List<string> getName(int type, int color)
        {
            List<string> aName = new List<string>();
            string prefix = string.Empty;
            if (type == 1)
            {
                switch (color)
                {
                    case 0: prefix = "Ledyellow_"; break;
                    case 1: prefix = "Ledperpul_"; break;
                    case 2: prefix = "Ledred_"; break;
                    case 3: prefix = "Ledblue_"; break;
                    default: prefix = "Ledgreen_"; break;
                }
            }
            else if (type == 2)
            {
                switch (color)
                {
                    case 0: prefix = "Ledyellowball_"; break;
                    case 1: prefix = "Ledperpulball_"; break;
                    case 2: prefix = "Ledredball_"; break;
                    case 3: prefix = "Ledblueball_"; break;
                    default: prefix = "Ledgreenball_"; break;
                }
            }
            string frameName = string.Empty;
            for (int i = 1; i < 4; i++)
            {
                frameName = prefix + i;
                aName.Add(frameName);
            }
            return aName;
        }

        /// <summary>
        /// Shows all 20 static lights but leaves the overlays and aRecord untouched.
        /// </summary>
        private void enable()
        {
            for (int i = 0; i < 16; i++)
            {
                aStripLed[i].gameObject.SetActive(true);
                if (i < 4)
                {
                    aArcLed[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Hides static lights and overlays alike and clears every aRecord flag, so mode 3 has
        /// nothing to blink until Show runs again.
        /// </summary>
        private void disable()
        {
            for (int i = 0; i < 16; i++)
            {
                aStripLed[i].gameObject.SetActive(false);
                aLedAni[i].gameObject.SetActive(false);
                if (i < 4)
                {
                    aArcLed[i].gameObject.SetActive(false);
                    aArcAniLed[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < 20; i++)
            {
                aRecord[i] = false;
            }
        }

        /// <summary>
        /// Recolors all 20 lights to m_iColor through Show, which also flags every light in aRecord
        /// and, in mode 3, starts every overlay.
        /// </summary>
        private void ChangeColor()
        {
            for (int i = 0; i < 16; i++)
            {
                Show(1, m_iColor, i);
                if (i < 4)
                {
                    Show(2, m_iColor, i);
                }
            }
        }

        public void Hide()
        {
            disable();
            m_iMode = 0;
        }

        /// <summary>
        /// tick recolors the whole frame every 30 calls, starting on the first call because
        /// m_iCount is reset here.
        /// </summary>
        public void Mode1()
        {
            m_iMode = 1;
            m_iSpeed = 30;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            enable();
        }

        /// <summary>
        /// tick acts on every call, cycling the color 0 to 4 and back to 0, relighting everything
        /// and darkening one group of four. Each group stays dark for three calls over a 15-call
        /// cycle.
        /// </summary>
        public void Mode2()
        {
            m_iMode = 2;
            m_iSpeed = 1;
            m_iSpeed2 = 15;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            aStripLed[0].gameObject.SetActive(true);
            aStripLed[7].gameObject.SetActive(true);
            aStripLed[11].gameObject.SetActive(true);
            aStripLed[12].gameObject.SetActive(true);
        }

        /// <summary>
        /// tick toggles each flagged light on every call; this method neither lights nor flags
        /// anything, so only what Show has flagged will blink.
        /// </summary>
        public void Mode3()
        {
            m_iMode = 3;
            m_iSpeed = 1;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
        }

        /// <summary>
        /// tick acts only on even counts: it hides everything and relights one group, so over the
        /// 10-call cycle each of the five groups shows for two calls.
        /// </summary>
        public void Mode4()
        {
            m_iMode = 4;
            m_iSpeed = 2;
            m_iSpeed2 = 10;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            aStripLed[0].gameObject.SetActive(true);
            aStripLed[7].gameObject.SetActive(true);
            aStripLed[11].gameObject.SetActive(true);
            aStripLed[12].gameObject.SetActive(true);
        }

        /// <summary>
        /// tick recolors the whole frame on every call, cycling through colors 0 to 4.
        /// </summary>
        public void Mode5()
        {
            m_iMode = 5;
            m_iSpeed = 1;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            enable();
        }

        /// <summary>
        /// Comma-joined snapshot of count, color, speed and speed2, e.g. "12,3,1,15".
        /// </summary>
        public string getStr
        {
            get
            {
                return string.Concat(m_iCount, ",", m_iColor, ",", m_iSpeed, ",", m_iSpeed2);
            }
        }


        /// <summary>
        /// Overlays tick on every call whatever the mode; the pattern step follows only when the
        /// count passes the m_iSpeed gate, and the call is counted last.
        /// </summary>
        public void tick()
        {
            for (int i = 0; i < aLedAni.Count; i++)
            {
                aLedAni[i].tick();

            }

            for (int i = 0; i < aArcAniLed.Count; i++)
            {
                aArcAniLed[i].tick();
            }
            if (m_iCount % m_iSpeed == 0)
            {
                switch (m_iMode)
                {
                    case 1:
                        ChangeColor();
                        // The next color is drawn after this change is applied, so the color
                        // chosen in Mode1 is the first one shown.
                        m_iColor = UnityEngine.Random.Range(0, 5);
                        break;
                    case 2:
                        ChangeColor();
                        m_iColor++;
                        if (m_iColor > 4)
                        {
                            m_iColor = 0;
                        }
                        enable();
                        // phase = m_iCount % 15, e.g. count 19 gives phase 4, which darkens strips
                        // 1, 6, 10 and 13. Each of the first four groups takes one index from each
                        // side, and the fifth group is the four corners.
                        int phase = (m_iCount % m_iSpeed2);
                        if (phase >= 0 && phase <= 2)
                        {
                            aStripLed[0].gameObject.SetActive(false);
                            aStripLed[7].gameObject.SetActive(false);
                            aStripLed[11].gameObject.SetActive(false);
                            aStripLed[12].gameObject.SetActive(false);
                        }
                        else if (phase >= 3 && phase <= 5)
                        {
                            aStripLed[1].gameObject.SetActive(false);
                            aStripLed[6].gameObject.SetActive(false);
                            aStripLed[10].gameObject.SetActive(false);
                            aStripLed[13].gameObject.SetActive(false);
                        }
                        else if (phase >= 6 && phase <= 8)
                        {
                            aStripLed[2].gameObject.SetActive(false);
                            aStripLed[5].gameObject.SetActive(false);
                            aStripLed[9].gameObject.SetActive(false);
                            aStripLed[14].gameObject.SetActive(false);
                        }
                        else if (phase >= 9 && phase <= 11)
                        {
                            aStripLed[3].gameObject.SetActive(false);
                            aStripLed[4].gameObject.SetActive(false);
                            aStripLed[8].gameObject.SetActive(false);
                            aStripLed[15].gameObject.SetActive(false);
                        }
                        else if (phase >= 12 && phase <= 14)
                        {
                            aArcLed[0].gameObject.SetActive(false);
                            aArcLed[1].gameObject.SetActive(false);
                            aArcLed[2].gameObject.SetActive(false);
                            aArcLed[3].gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        // Only flagged lights change: each one's active state is set to the
                        // opposite of its isVisible, and flags 16–19 map to corners 0–3.
                        for (int i = 0; i < 20; i++)
                        {
                            if (aRecord[i])
                            {
                                if (i < 16)
                                {
                                    aStripLed[i].gameObject.SetActive(!aStripLed[i].isVisible);
                                }
                                else
                                {
                                    aArcLed[i - 16].gameObject.SetActive(!aArcLed[i - 16].isVisible);
                                }
                            }
                        }
                        break;
                    case 4:
                        // ChangeColor flags every light, but disable clears those flags again
                        // straight after, so only the new sprite names remain.
                        ChangeColor();
                        m_iColor = UnityEngine.Random.Range(0, 5);
                        disable();
                        // Only even counts get here because m_iSpeed is 2, so phase = count % 10
                        // is 0, 2, 4, 6 or 8; e.g. count 14 gives phase 4 and shows strips 2, 5, 9
                        // and 14.
                        phase = (m_iCount % m_iSpeed2);
                        if (phase >= 0 && phase <= 1)
                        {
                            aStripLed[0].gameObject.SetActive(true);
                            aStripLed[7].gameObject.SetActive(true);
                            aStripLed[11].gameObject.SetActive(true);
                            aStripLed[12].gameObject.SetActive(true);
                        }
                        else if (phase >= 2 && phase <= 3)
                        {
                            aStripLed[1].gameObject.SetActive(true);
                            aStripLed[6].gameObject.SetActive(true);
                            aStripLed[10].gameObject.SetActive(true);
                            aStripLed[13].gameObject.SetActive(true);
                        }
                        else if (phase >= 4 && phase <= 5)
                        {
                            aStripLed[2].gameObject.SetActive(true);
                            aStripLed[5].gameObject.SetActive(true);
                            aStripLed[9].gameObject.SetActive(true);
                            aStripLed[14].gameObject.SetActive(true);
                        }
                        else if (phase >= 6 && phase <= 7)
                        {
                            aStripLed[3].gameObject.SetActive(true);
                            aStripLed[4].gameObject.SetActive(true);
                            aStripLed[8].gameObject.SetActive(true);
                            aStripLed[15].gameObject.SetActive(true);
                        }
                        else if (phase >= 8 && phase <= 9)
                        {
                            aArcLed[0].gameObject.SetActive(true);
                            aArcLed[1].gameObject.SetActive(true);
                            aArcLed[2].gameObject.SetActive(true);
                            aArcLed[3].gameObject.SetActive(true);
                        }
                        break;
                    case 5:
                        ChangeColor();
                        m_iColor++;
                        if (m_iColor > 4)
                        {
                            m_iColor = 0;
                        }
                        break;
                }
            }
            m_iCount++;
            // Wraps back to 0 once past 2,592,000, so the int counter never overflows.
            if (m_iCount > 30 * 60 * 60 * 24) { m_iCount = 0; }
        }
    }
}

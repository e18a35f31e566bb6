/*
 * Runs the slot background. In Day or Night it scrolls parallax layers rightward and cycles
 * decorative units; in Fight it bobs two floor layers and pulses a light. Update calls tick every
 * frame, so speeds are per frame. setIdle picks Day or Night from the lobby clock and setFight
 * switches to the fight widget, with setStage swapping the widgets and frame sprites. Idle
 * decorative units wait in a list and are launched one at a time through the callbacks given to
 * them in Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game08
{
    public class CBgManager : MonoBehaviour
    {
        public enum enuStage
        {
            Null = 0,
            Day,
            Night,
            Fight,
        };

        public UISprite m_picSlotFrame = null;
        public UISprite m_picJPFrame = null;

        public Transform[] m_aryBgDay_D = null;
        public Transform[] m_aryBgDay_C = null;
        public Transform[] m_aryBgDay_A = null;
        public CBgObjUnit[] m_aryBgDayUnit = null;
        public UIWidget m_widgetDay = null;

        public Transform[] m_arybgNight_E = null;
        public Transform[] m_aryBgNight_D = null;
        public Transform[] m_aryBgNight_C = null;
        public Transform[] m_arybgNight_A = null;
        public CBgObjUnit[] m_aryBgNightUnit = null;
        public UIWidget m_widgetNight = null;

        public Transform m_tmBack = null;
        public Transform m_tmFront = null;
        public UISprite m_spFloorLight = null;
        public UIWidget m_widgetFight = null;
        public UI2DSprite m_2DSpriteWalk = null;

        private enuStage m_eStage = enuStage.Null;
        /// <summary>
        /// Last Day or Night stage whose units fill m_listIdleUnit. Fight leaves it unchanged, so
        /// going back to the same stage keeps the unit cycle running.
        /// </summary>
        private enuStage m_eIdleStage = enuStage.Null;
        /// <summary>
        /// Units not now playing: showObj takes one out and onCallBackEnd puts it back.
        /// </summary>
        private List<CBgObjUnit> m_listIdleUnit = new List<CBgObjUnit>();

        private int m_iCloudIndex = 0;
        private float m_fCloudSpeed = 0.0f;
        /// <summary>
        /// Set when a unit asked for a successor while no unit was idle; the next unit to return is
        /// then launched at once.
        /// </summary>
        private bool m_bReCreate = false;
        /// <summary>
        /// Scroll speeds per frame for layer groups E, D, C and A, from slowest to fastest.
        /// </summary>
        private float m_fMove_E = 0.3f;
        private float m_fMove_D = 0.5f;
        private float m_fMove_C = 0.8f;
        private float m_fMove_A = 1.2f;
        private static int INT_UNIT_SPACE;

        private Vector2 m_v2PosBack;
        private Vector2 m_v2PosFront;
        private float m_fBaseY_Back;
        private float m_fBaseY_Front;
        private int m_iTick;

        void Awake()
        {
            m_v2PosBack = m_tmBack.localPosition;
            m_v2PosFront = m_tmFront.localPosition;
            m_fBaseY_Back = m_v2PosBack.y;
            m_fBaseY_Front = m_v2PosFront.y;
        }

        void Start()
        {
			// Day units move at layer C speed and night units at layer D speed.
			for (int i = 0; i < m_aryBgDayUnit.Length; i++)
                m_aryBgDayUnit[i].init(m_fMove_C, -200, onCallBackCreate, onCallBackEnd);
			for (int i = 0; i < m_aryBgNightUnit.Length; i++)
                m_aryBgNightUnit[i].init(m_fMove_D, -200, onCallBackCreate, onCallBackEnd);

			m_widgetDay.gameObject.SetActive(false);
			m_widgetNight.gameObject.SetActive(false);
			m_widgetFight.gameObject.SetActive(false);

            setIdle();
        }

        void Update()
        {
            tick();
        }

        public void tick()
        {
            switch (m_eStage)
            {
                case enuStage.Day:
                    // The D array length drives the loop, so the C and A arrays need at least as
                    // many entries; the night loop relies on the E array the same way.
                    for (int i = 0; i < m_aryBgDay_D.Length; i++)
                    {
                        updateMove(m_aryBgDay_D[i], m_fMove_D);
                        updateMove(m_aryBgDay_C[i], m_fMove_C);
                        updateMove(m_aryBgDay_A[i], m_fMove_A);
                    }
                    for (int i = 0; i < m_aryBgDayUnit.Length; i++)
                        m_aryBgDayUnit[i].tick();
                    break;

                case enuStage.Night:
                    for (int i = 0; i < m_arybgNight_E.Length; i++)
                    {
                        updateMove(m_arybgNight_E[i], m_fMove_E);
                        updateMove(m_aryBgNight_D[i], m_fMove_D);
                        updateMove(m_aryBgNight_C[i], m_fMove_C);
                        updateMove(m_arybgNight_A[i], m_fMove_A);
                    }
                    for (int i = 0; i < m_aryBgNightUnit.Length; i++)
                        m_aryBgNightUnit[i].tick();
                    break;

                case enuStage.Fight:
                    updateFightFloor();
                    break;
            }
        }

        public void setIdle()
        {
            if (m_widgetFight.gameObject.activeSelf)
                m_widgetFight.gameObject.SetActive(false);

            int iHour = 0;
            bool bStageSet = false;

            // The first two characters of the clock text are parsed as the hour: "07:30" gives 7
            // and Day, "19:05" gives Night, and "9:05" fails on "9:". Hours 6 to 18 inclusive
            // count as Day.
            if (!Game08Main.m_bTestMode && !XMain.isDestroy)
            {
                if (null != XMain.instance.lobby)
                {
                    if (null != XMain.instance.lobby.basicInfo)
                    {
                        if (null != XMain.instance.lobby.basicInfo.SystemTime)
                        {
                            if (!string.IsNullOrEmpty(XMain.instance.lobby.basicInfo.SystemTime.text))
                            {
                                if (XMain.instance.lobby.basicInfo.SystemTime.text.Length >= 2)
                                {
                                    if (int.TryParse(XMain.instance.lobby.basicInfo.SystemTime.text.Substring(0, 2), out iHour))
                                    {
                                        if (iHour >= 6 && iHour <= 18)
                                            setStage(enuStage.Day);
                                        else
                                            setStage(enuStage.Night);
                                        bStageSet = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Test mode, a destroyed XMain, or a missing or unparsable clock all fall back to
            // Night.
            if (!bStageSet)
                setStage(enuStage.Night);

            m_2DSpriteWalk.gameObject.SetActive(true);
        }

        public void setFight()
        {
            CSoundPlayer._instance.PlayOnce(9);
            setStage(enuStage.Fight);
        }

        public void setActive(bool b)
        {
            if (b)
                m_2DSpriteWalk.gameObject.SetActive(true);
            else
                m_2DSpriteWalk.gameObject.SetActive(false);

            gameObject.SetActive(b);
        }

        /// <summary>
        /// Day and Night rebuild the unit cycle only when the idle stage changes. Fight hides the
        /// widget of the last idle stage, or Night's if none has been set yet, and changes only
        /// m_picJPFrame.
        /// </summary>
        private void setStage(enuStage eStage)
        {
            m_eStage = eStage;
            switch (m_eStage)
            {
                case enuStage.Day:
                    if (m_eIdleStage != m_eStage)
                        resetIdleUnit(m_eStage);

                    if (!m_widgetDay.gameObject.activeSelf)
                        m_widgetDay.gameObject.SetActive(true);
                    if (m_widgetNight.gameObject.activeSelf)
                        m_widgetNight.gameObject.SetActive(false);

                    m_picSlotFrame.spriteName = "game_1";
                    m_picJPFrame.spriteName = "game_3";
                    m_picJPFrame.MakePixelPerfect();
                    break;

                case enuStage.Night:
                    if (m_eIdleStage != m_eStage)
                        resetIdleUnit(m_eStage);

                    if (!m_widgetNight.gameObject.activeSelf)
                        m_widgetNight.gameObject.SetActive(true);
                    if (m_widgetDay.gameObject.activeSelf)
                        m_widgetDay.gameObject.SetActive(false);

                    m_picSlotFrame.spriteName = "game_2";
                    m_picJPFrame.spriteName = "game_4";
                    m_picJPFrame.MakePixelPerfect();
                    break;

                case enuStage.Fight:
                    if (m_eIdleStage == enuStage.Day)
                        m_widgetDay.gameObject.SetActive(false);
                    else
                        m_widgetNight.gameObject.SetActive(false);
                    if (!m_widgetFight.gameObject.activeSelf)
                        m_widgetFight.gameObject.SetActive(true);

                    m_2DSpriteWalk.gameObject.SetActive(false);

                    m_picJPFrame.spriteName = "game_5";
                    m_picJPFrame.MakePixelPerfect();
                    break;
            }
        }

        /// <summary>
        /// Moves the layer right and wraps it by 2560 once x reaches 1280: 1279.5 plus 0.8 gives
        /// 1280.3, which becomes -1279.7. Passing through Vector2 sets z to 0.
        /// </summary>
        private void updateMove(Transform obj, float fMove)
        {
            Vector2 v2 = (Vector2)obj.localPosition;
            v2.x += fMove;
            if (v2.x >= 1280)
                v2.x -= 2560;

            obj.localPosition = v2;
        }

        /// <summary>
        /// Launches a random idle unit at iPosX minus 0 to 99 and removes it from the list. The
        /// list must not be empty, which each caller checks or, in resetIdleUnit, makes sure of by
        /// filling it from a non-empty array first.
        /// </summary>
        private void showObj(int iPosX)
        {
            int i = Random.Range(0, m_listIdleUnit.Count);
            m_listIdleUnit[i].setPlay(iPosX - Random.Range(0, 100));
            m_listIdleUnit.RemoveAt(i);
        }

        /// <summary>
        /// Starts the next unit near the calling unit's x; if none is idle, the launch is left to
        /// onCallBackEnd.
        /// </summary>
        private void onCallBackCreate(CBgObjUnit unit)
        {
            if (m_listIdleUnit.Count != 0)
                showObj((int)unit.transform.localPosition.x);
            else
                m_bReCreate = true;
        }
        private void onCallBackEnd(CBgObjUnit unit)
        {
            m_listIdleUnit.Add(unit);

            // A count of 1 means the returning unit is the only idle one, so the deferred launch
            // reuses it at once near -100.
            if (m_bReCreate)
            {
                if (m_listIdleUnit.Count == 1)
                {
                    showObj(-100);
                    m_bReCreate = false;
                }
            }
        }

        /// <summary>
        /// Drops the old stage's units from the idle list, loads the new stage's units and launches
        /// the first near 1250.
        /// </summary>
        private void resetIdleUnit(enuStage eIdleStage)
        {
            m_listIdleUnit.Clear();
            m_eIdleStage = eIdleStage;
            switch (m_eIdleStage)
            {
                case enuStage.Day:
                    for (int i = 0; i < m_aryBgDayUnit.Length; i++)
                        m_listIdleUnit.Add(m_aryBgDayUnit[i]);
                    break;
                case enuStage.Night:
                    for (int i = 0; i < m_aryBgNightUnit.Length; i++)
                        m_listIdleUnit.Add(m_aryBgNightUnit[i]);
                    break;
            }

            showObj(1250);
        }

        /// <summary>
        /// Front and back move in opposite directions by up to 10, on a cosine that repeats about
        /// every 419 frames. The light alpha runs from 0.2 at cos -1 to 1.0 at cos 1 over about 628
        /// frames. m_iTick is never reset, so each fight picks up the wave where the last one
        /// stopped.
        /// </summary>
        private void updateFightFloor()
        {
            float y = 10 * Mathf.Cos(m_iTick * 0.015f);
            float a = (Mathf.Cos(m_iTick * 0.01f) + 1) * 0.4f + 0.2f;

            m_iTick++;

            m_v2PosFront.y = m_fBaseY_Front + y;
            m_v2PosBack.y = m_fBaseY_Back - y;
            m_tmBack.localPosition = m_v2PosBack;
            m_tmFront.localPosition = m_v2PosFront;
            m_spFloorLight.alpha = a;
        }
    }
}

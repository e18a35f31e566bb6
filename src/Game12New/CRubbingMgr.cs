/*
 * Animates one mahjong tile, counting frames in Update. Play cycles the tile through four
 * families. PlayNext keeps the family reached at that moment, then steps through its values and
 * skips any codes loaded by SetPassRubbing. Update branches on a step number that Play, PlayNext
 * and Stop set, and GetRubbing reads back the family and value on show. Awake must run before
 * Init, Play or End, because they use the game object it caches.
 */
using System;
using UnityEngine;
using Lobby;
using System.Collections.Generic;

namespace Game12New {
    /// <summary>
    /// 搓表情管理
    /// </summary>
    public class CRubbingMgr : MonoBehaviour {

        [HideInInspector] public Game12Main m_Main;
        /// <summary>
        /// 麻将表情使用的麻将
        /// </summary>
        public CMahjong m_MJ;
        GameObject m_go;



        int m_iStep;
        int m_iType;
        int m_iNum;
        int m_iTickTime;
        int iMJNum;
        /// <summary>
        /// 搓表情步骤
        /// </summary>
        public int _iStep {
            get { return m_iStep; }
        }
        /// <summary>
        /// 异常的牌
        /// </summary>
        List<int> m_listPass = new List<int>();

        /// <summary>
        /// Types 0 to 2 encode as type*10+value, so type 1 with value 5 gives 15; type 3 encodes
        /// only the value, so value 4 gives 40.
        /// </summary>
        public int GetRubbing() {
            if (m_iType != 3)
                return m_iType * 10 + m_iNum;
            else
                return m_iNum*10;
        }

        public void SetPassRubbing(string sPass) {
            m_listPass.Clear();
            // Reads a two-digit number at every third character and skips one separator, so
            // "11,25" gives 11 and 25.
            for (int i = 0, length = sPass.Length; i < length; i += 3) {
                m_listPass.Add(int.Parse(sPass.Substring(i, 2)));
            }
        }

        public void Init() {
            m_iStep = 0;
            m_go.SetActive(false);
        }

        public void Play() {
            m_go.SetActive(true);
            m_iTickTime = 0;
            m_MJ.SetMahjong("91", true);
            m_iType = 0;
            m_iStep = 1;
        }
        public void PlayNext() {
            m_iTickTime = 0;
            m_iStep = 2;
        }

        public void Stop() {
            m_iStep = 0;
        }

        public void End() {
            m_go.SetActive(false);
        }

        void Update() {
            if (m_iStep == 1) {
                // The check fires when the counter reaches 45, so the family changes every 46
                // frames and wraps from 3 back to 0.
                if (m_iTickTime == 45) {
                    m_iType++;
                    if (m_iType > 3)
                        m_iType = 0;
                    m_MJ.SetMahjong(("9" + (1+m_iType)).ToString() , true);
                    m_iTickTime = 0;
                }
                else
                    m_iTickTime++;
            }

            else if (m_iStep == 2) {
                // After 31 frames the draw button is enabled again, and value stepping restarts
                // from the lowest value.
                if (m_iTickTime == 30) {
                    m_Main.m_GamePanel.m_btnDraw.isEnabled = true;
                    m_iNum = 0;
                    SetMJ();
                    m_iTickTime = 0;
                    m_iStep = 3;
                }
                else
                    m_iTickTime++;
            }
            else if (m_iStep == 3) {
                if (m_iTickTime == 45) {
                    SetMJ();
                    m_iTickTime = 0;
                }
                else
                    m_iTickTime++;
            }
        }

        /// <summary>
        /// 设置麻将
        /// </summary>
        void SetMJ() {
            // The loop repeats while the code is in the pass list, so listed codes are never
            // shown.
            if (m_iType != 3) {
                do {
                    m_iNum++;
                    if (m_iNum > 9) {
                        m_iNum = 1;
                    }
                    iMJNum = m_iType * 10 + m_iNum;

                } while (m_listPass.Contains(iMJNum)) ;
            }
            else {
                do {
                    m_iNum++;
                    // Type 3 uses only values 3 to 9; the first call after a reset goes from 1
                    // straight to 3.
                    if (m_iNum >9 || m_iNum<3  ) {
                        m_iNum = 3;
                    }
                    iMJNum =  m_iNum * 10;

                } while (m_listPass.Contains(iMJNum)) ;
            }


            // D2 pads single-digit codes, so type 0 with value 5 shows "05".
            m_MJ.SetMahjong(iMJNum.ToString("D2"), true);
        }

        void Awake() {
            m_MJ.SetDepth( GetComponent<UIWidget>().depth);
            m_go = gameObject;
        }
    }
}

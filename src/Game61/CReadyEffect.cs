/*
 * Plays a three-stage ready-box effect at a slot chosen by index. m_iStep tracks the stage (0
 * idle, 1 start, 2 end), and OnPlayEnd, subscribed in Awake, advances from start to loop or, after
 * the end clip, resets and hides the object.
 */
using UnityEngine;

namespace Game61
{
    public class CReadyEffect : MonoBehaviour
    {
        CSpPlayer m_SpPlayer = null;
        Transform m_tm = null;
        Vector2 m_v2Pos = Vector2.zero;
        int m_iStep = 0;
        public void Reset()
        {
            m_iStep = 0;
            m_SpPlayer.Reset();
            this.gameObject.SetActive(false);
        }
        public void PlayStart(int index)
        {
            // Only x moves: index 2 gives 176 + 152 = 328. The y value keeps what Awake read from
            // the local position.
            m_v2Pos.x = 176 + index * 76;
            m_tm.localPosition = m_v2Pos;
            if(!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            m_SpPlayer.Play("NG_DG_ReadyBoxS_Start_", 1, 1, 0, true);
            m_iStep = 1;
            CSoundMgr.GetInstance.PlaySound((int)Slot.Sound.ReadyBoxStart);
        }
        public void PlayEnd()
        {
            m_SpPlayer.Play("NG_DG_ReadyBoxS_End_", 2);
            m_iStep = 2;
        }
        public bool IsIdle()
        {
            return m_iStep == 0;
        }
        void Awake()
        {
            m_SpPlayer = GetComponent<CSpPlayer>();
            m_tm = this.transform;
            m_SpPlayer.m_funEnd += OnPlayEnd;
            m_v2Pos = m_tm.localPosition;
        }
        /// <summary>
        /// After the start clip, the loop clip is played. When any other clip ends, including the
        /// end clip, the effect resets to idle and hides.
        /// </summary>
        void OnPlayEnd()
        {
            if (m_iStep == 1)
            {
                m_SpPlayer.Play("NG_DG_ReadyBoxS_Loop_", 2, -1);
            }
            else
            {
                Reset();
            }
        }
    }
}

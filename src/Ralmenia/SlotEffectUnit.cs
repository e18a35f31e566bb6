/*
 * Handles one cell's win effect within a column. SetIconEffect shows a highlight object chosen by
 * icon number, and StartIconEffectAnim starts a frame counter that tick advances: on its first
 * frame the unit reports "CloseSlotIcon" and on frame 31 "UnitEffectEnd" through m_EffectUnitEnd.
 * ResetEffectUnit returns it to Idle and hides every highlight.
 */
using UnityEngine;

namespace Ralmenia
{
    /// <summary>
    /// SlotEffectUnit 每個單位自己處理自己的中獎連線特效
    /// </summary>
    public class SlotEffectUnit : MonoBehaviour
    {
        //彩金圖示特效
        public GameObject[] m_IconEffect = null;

        //特效動畫結束(字串)
        public delegate void m_delegate(string _state);
        public m_delegate m_EffectUnitEnd = null;

        // 執行步驟
        public enum enuEffectUnitStep
        {
            Idle,           // 不顯示
            IconEffect,     // 中獎連線
        }
        public enuEffectUnitStep m_eEffectUnitStep = enuEffectUnitStep.Idle;

        // 每個Unit
        public Transform m_Trans = null;

        // 位置 Position
        public Vector3 Position
        {
            set
            {
                // Position needs m_Trans assigned, since both accessors go straight to it.
                m_Trans.localPosition = value;
            }
            get
            {
                return m_Trans.localPosition;
            }
        }


        // 動畫 間隔
        private int m_AnimIndex_Icon = 0;

        // 特效計時
        private int m_Tick = 0;

        // Index迴圈
        private int index_i = 0;


        /// <summary>
        /// 重設特效動畫
        /// </summary>
        public void ResetEffectUnit()
        {
            m_eEffectUnitStep = enuEffectUnitStep.Idle;

            //初始化
            HideIconEffect();
        }

        /// <summary>
        /// tick
        /// </summary>
        public void tick()
        {
            switch (m_eEffectUnitStep)
            {
                case enuEffectUnitStep.Idle:
                    break;

                case enuEffectUnitStep.IconEffect:
                    IconEffectAnim();
                    break;
            }
        }

        /// <summary>
        /// 設定高亮顯示
        /// </summary>
        /// <param name="_IconNum">顯示的IconNum</param>
        public void SetIconEffect(int _IconNum)
        {
            if (m_IconEffect.Length == 0) return;

            // Only icon numbers 0, 1, 9 and 10 have highlights, in slots 0 to 3; any other number
            // shows nothing, and icon 10 needs at least four objects in the array.
            if (_IconNum == 0)
                m_IconEffect[0].SetActive(true);

            else if (_IconNum == 1)
                m_IconEffect[1].SetActive(true);

            else if (_IconNum == 9)
                m_IconEffect[2].SetActive(true);

            else if (_IconNum == 10)
                m_IconEffect[3].SetActive(true);
        }

        /// <summary>
        /// 開始連線動畫
        /// </summary>
        public void StartIconEffectAnim(int _IconNum)
        {
            // Restarting resets the counter, so a unit started again reports both states again.
            m_eEffectUnitStep = enuEffectUnitStep.IconEffect;
            m_Tick = 0;
        }

        /// <summary>
        /// 執行中獎連線特效動畫
        /// </summary>
        private void IconEffectAnim()
        {
            // Each report fires once per start: after frame 100 the counter is held at 100, so it
            // never returns to 1 or 31, and the unit stays in IconEffect until reset.
            m_Tick += 1;
            if (m_Tick == 1)
            {
                // 關閉動畫結束
                if (m_EffectUnitEnd != null)
                    m_EffectUnitEnd("CloseSlotIcon");
            }
            else if (m_Tick == 31)
            {
                // 特效動畫結束
                if (m_EffectUnitEnd != null)
                    m_EffectUnitEnd("UnitEffectEnd");
            }
            else if (m_Tick > 100)
            {
                m_Tick = 100;
            }
        }

        /// <summary>
        /// 隱藏特效
        /// </summary>
        private void HideIconEffect()
        {
            for (index_i = 0; index_i < m_IconEffect.Length; index_i++)
                m_IconEffect[index_i].SetActive(false);
        }
    }
}

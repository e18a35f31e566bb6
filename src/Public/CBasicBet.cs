/*
 * Base for bet controls. The total bet is stored as the text of m_txtTotalBet, and the per-line
 * bet is derived from it using the line count that Init sets. Subclasses supply the panel, click
 * and gold-mode behavior. ChangeState switches the bet button between its plain and total-bet
 * sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Public
{


    public abstract class CBasicBet : MonoBehaviour
    {
        #region  引脚comment

        public UIButton m_btnBet;

        /// <summary>
        /// 投注额Lb
        /// </summary>
        public UILabel m_txtTotalBet;


        #endregion

        /// <summary>
        /// GameControl引用
        /// </summary>
        protected CGameControlMgr m_GameControl;

        /// <summary>
        /// 线数
        /// </summary>
        protected long m_iLineCount = 0;

        #region 供外部赋值comment

        /// <summary>
        /// 投注额
        /// </summary>
        public virtual long value
        {
            get
            {
                // Reads the number back from the label, so the label must hold digits; long.Parse
                // throws FormatException on any other text.
                return long.Parse(m_txtTotalBet.text);
            }
            set
            {
                m_txtTotalBet.text = value.ToString();
            }
        }

        /// <summary>
        /// 单线投注额
        /// </summary>
        public virtual long lineBetValue
        {
            get
            {
                // In total-bet mode (0 lines, the Init default) the whole bet is returned.
                if (m_iLineCount <= 0)
                    return this.value;
                // Integer division drops the remainder: a total of 100 over 3 lines reads as 33.
                return this.value / m_iLineCount;
            }
            set
            {
                // In total-bet mode the setter does nothing, since there is no line count to
                // multiply by.
                if (m_iLineCount > 0)
                    this.value = value * m_iLineCount;
            }
        }

        #endregion

        #region 初始化相关函数

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="mother">GameControl引用</param>
        /// <param name="iLineCount">线数(大于0为显示单线模式，默认为0)</param>
        public abstract void Init(CGameControlMgr mother, int iLineCount = 0);
    #endregion

        /// <summary>
        /// 注额按钮事件
        /// </summary>
        public abstract void OnBtnBetClick();

        /// <summary>
        /// 显示机制
        /// </summary>
        /// <param name="bShow">显示和开启</param>
        public abstract void ShowPanel(bool bShow);

        /// <summary>
        /// 设置GoldMode相关
        /// </summary>
        public abstract void ChangeGoldMode();

        /// <summary>
        /// 投注按钮事件
        /// </summary>
        [HideInInspector]
        public List<EventDelegate> onBetEvent = new List<EventDelegate>();

        public virtual void SetAtlas(UIAtlas atlas)
        {
            m_btnBet.GetComponent<UISprite>().atlas = atlas;
        }


        /// <summary>
        /// 同步按钮状态
        /// </summary>
        /// <param name="bShow"></param>
        public void ChangeState(bool bShow)
        {
            if (m_btnBet != null)
            {
                // bShow selects the btn_bet_total sprites and false selects btn_bet; suffix 1 is
                // used for normal and hover, 2 for pressed and 3 for disabled.
                m_btnBet.normalSprite = bShow ? "btn_bet_total1" : "btn_bet1";
                m_btnBet.hoverSprite = bShow ? "btn_bet_total1" : "btn_bet1";
                m_btnBet.pressedSprite = bShow ? "btn_bet_total2" : "btn_bet2";
                m_btnBet.disabledSprite = bShow ? "btn_bet_total3" : "btn_bet3";

                // Reapplying the current state with the immediate flag makes the new sprite names
                // show at once, and CheckBtnGold then runs on the updated button.
                m_btnBet.SetState(m_btnBet.state, true);
                CGameControlMgr.CheckBtnGold(m_btnBet);
            }
        }
    }
}

/*
 * Game-specific bet panel on top of CBasicBet. Setting the bet value updates the base value and
 * shows the total label and active state only when it is non-zero. The bet button forwards to any
 * handlers in onBetEvent.
 */
using UnityEngine;
using Lobby;
using Game04;

namespace Public
{
    public class CBetMgr_Game04 : CBasicBet
    {
        public override long value
        {
            get
            {
                return base.value;
            }
            set
            {
                base.value = value;

                ChangeState(value != 0);
                m_txtTotalBet.gameObject.SetActive(value != 0);
            }
        }

        //初始化接受UI/參數
        public override void Init(CGameControlMgr mother, int iLineCount = 0)
        {
            m_GameControl = mother;
            m_iLineCount = iLineCount;

            //註冊關聯方法
            m_btnBet.onClick.Add(new EventDelegate(this, "OnBtnBetClick"));
            
            m_txtTotalBet.color = new Color(255, 255, 0);
        }

        /// <summary>
        /// Bound by method name in Init, so renaming this method unhooks the button. It does
        /// nothing while no bet handlers are registered.
        /// </summary>
        public override void OnBtnBetClick()
        {
            if (onBetEvent.Count > 0)
            {
                EventDelegate.Execute(onBetEvent);
            }
        }

        /// <summary>滑桿開關, 子項無需重載override</summary>
        public override void ShowPanel(bool bShow)
        {
        }

        /// <summary>額外非離開遊戲的玩家介面資訊, 可能需要清空或重新計算</summary>
        public override void ChangeGoldMode()
        {
        }
    }
}

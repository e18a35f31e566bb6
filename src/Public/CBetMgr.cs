/*
 * Concrete bet control with a pop-up panel of max, add and minus buttons. Init wires clicks and
 * presses to methods that write a step into the game control's m_iAddBet and then fire onBetEvent.
 * The bet button toggles the panel open and closed. Every set of the total is mirrored into
 * m_txtBetNum. ShowPanel decides whether the total label or the open panel is shown, and which
 * sprites the bet button uses.
 */
using UnityEngine;
/// <summary>
/// 投注管理
/// </summary>
namespace Public
{
    public class CBetMgr : CBasicBet
    {
        #region  引脚comment

        /// <summary>
        /// 投注面板
        /// </summary>
        public GameObject m_goBetPanel;

        /// <summary>
        /// 投注最大值按钮
        /// </summary>
        public UIButton m_btnMax;


        /// <summary>
        /// 投注加按钮
        /// </summary>
        public UIButton m_btnAdd;

        /// <summary>
        /// 投注减按钮
        /// </summary>
        public UIButton m_btnMinus;

        /// <summary>
        /// 总投注Lb
        /// </summary>
        public UILabel m_txtBetNum;
        #endregion

        #region 供外部赋值comment
        /// <summary>
        /// 投注额
        /// </summary>
        public override long value
        {
            get
            {
                return base.value;
            }
            set
            {
                // Copies the total label's text into the panel's number label so both show the
                // same text.
                base.value = value;
                m_txtBetNum.text = m_txtTotalBet.text;
            }
        }

        /// <summary>
        /// 单线投注额
        /// </summary>
        public override long lineBetValue
        {
            get
            {
                return base.lineBetValue;
            }
            set
            {
                // The base setter changes nothing in total-bet mode, so the text is mirrored only
                // when there are lines.
                base.lineBetValue = value;
                if (m_iLineCount > 0)
                    m_txtBetNum.text = m_txtTotalBet.text;
            }
        }
        #endregion
        #region 初始化相关函数


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="mother">GameControl引用</param>
        /// <param name="iLineCount">线数(大于0为显示单线模式，默认为0)</param>
        public override void Init(CGameControlMgr mother, int iLineCount = 0)
        {
            // Must run before any handler fires, because they all use m_GameControl. Each call
            // adds the handlers again.
            m_GameControl = mother;
            m_iLineCount = iLineCount;
            // EventDelegate finds the method by its name string on this object, so renaming
            // OnBtnBetClick or OnBtnClick means changing these strings too.
            m_btnBet.onClick.Add(new EventDelegate(this, "OnBtnBetClick"));

            EventDelegate dele = new EventDelegate(this, "OnBtnClick");
            // The parameter passes the button's GameObject as the sender, which OnBtnClick
            // compares to tell the three buttons apart.
            dele.parameters[0] = new EventDelegate.Parameter(m_btnMax.gameObject);
            m_btnMax.onClick.Add(dele);

            dele = new EventDelegate(this, "OnBtnClick");
            dele.parameters[0] = new EventDelegate.Parameter(m_btnAdd.gameObject);
            m_btnAdd.onClick.Add(dele);

            dele = new EventDelegate(this, "OnBtnClick");
            dele.parameters[0] = new EventDelegate.Parameter(m_btnMinus.gameObject);
            m_btnMinus.onClick.Add(dele);

            // OnBtnPress is added before the game control's handler, so it has already set
            // m_iAddBet when onBtnBetPress runs.
            UIEventListener.Get(m_btnAdd.gameObject).onPress += this.OnBtnPress;
            UIEventListener.Get(m_btnAdd.gameObject).onPress += m_GameControl.onBtnBetPress;

            UIEventListener.Get(m_btnMinus.gameObject).onPress += this.OnBtnPress;
            UIEventListener.Get(m_btnMinus.gameObject).onPress += m_GameControl.onBtnBetPress;

            // 设置投注总额字体颜色样式
            Color title = new Color(255, 255, 0);
            m_txtBetNum.color = title;
            m_txtTotalBet.color = title;

            // Starts closed. ShowPanel reads value, so m_txtTotalBet must already hold a number at
            // this point.
            ShowPanel(false);
        }
    #endregion

        /// <summary>
        /// 注额 按钮事件
        /// </summary>
        public override void OnBtnBetClick()
        {
            AudioSource source = SoundPlayer.PlaySound(m_GameControl.m_soundBtnOpenInfo);
            // Toggles based on the panel's own active state, so repeated clicks open and close it.
            ShowPanel(!m_goBetPanel.activeSelf);
        }

        /// <summary>
        /// 显示机制 
        /// </summary>
        /// <param name="bShow">显示和开启</param>
        public override void ShowPanel(bool bShow)
        {
            m_goBetPanel.SetActive(bShow);
            // An open panel hides the total label and uses plain sprites. A closed panel with a
            // positive bet shows the label and the total sprites, and a bet of zero or less keeps
            // the label hidden and the sprites plain.
            if (value > 0)
            {
                m_txtTotalBet.gameObject.SetActive(!bShow);
                ChangeState(!bShow);
            }
            else
            {
                m_txtTotalBet.gameObject.SetActive(false);
                ChangeState(false);
            }
        }

        /// <summary>
        /// 设置GoldMode相关
        /// </summary>
        public override void ChangeGoldMode()
        {
            CGameControlMgr.CheckBtnGold(m_btnBet);
            CGameControlMgr.CheckBtnGold(m_btnAdd);
            CGameControlMgr.CheckBtnGold(m_btnMinus);
            CGameControlMgr.CheckBtnGold(m_btnMax);
            CGameControlMgr.CheckSpriteGold(m_goBetPanel.GetComponent<UISprite>());
        }


        public override void SetAtlas(UIAtlas atlas)
        {
            base.SetAtlas(atlas);
            m_btnAdd.GetComponent<UISprite>().atlas = atlas;
            m_btnMinus.GetComponent<UISprite>().atlas = atlas;
            m_btnMax.GetComponent<UISprite>().atlas = atlas;
            m_goBetPanel.GetComponent<UISprite>().atlas = atlas;
        }

        /// <summary>
        /// 按钮Click
        /// </summary>
        /// <param name="sender"></param>
        public void OnBtnClick(GameObject sender)
        {
            // Max sends 0, minus sends -1, and any other sender, meaning add, sends +1. onBetEvent
            // handlers run after the step is set, so they see the value for this button.
            if (sender == m_btnMax.gameObject)
            {
                m_GameControl.m_iAddBet = 0;
            }
            else if (sender == m_btnMinus.gameObject)
            {
                m_GameControl.m_iAddBet = -1;
            }
            else
            {
                m_GameControl.m_iAddBet = 1;
            }

            if (onBetEvent.Count > 0)
                EventDelegate.Execute(onBetEvent);
        }

        /// <summary>
        /// 按钮被按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="bPress"></param>
        public void OnBtnPress(GameObject sender, bool bPress)
        {
            // Runs on both press and release, since bPress is not checked; any sender other than
            // minus counts as add.
            if (sender == m_btnMinus.gameObject)
            {
                m_GameControl.m_iAddBet = -1;
            }
            else
            {
                m_GameControl.m_iAddBet = 1;
            }
        }
    }
}

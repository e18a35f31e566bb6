/*
 * Pages through the scratch cards the player bought. Init finds and hooks the previous, next,
 * first and last buttons. SetTabInit builds or reuses one indicator Tab per card and centres them.
 * The navigation handlers update m_iIndex and the buttons' enabled state, then call SetCard, which
 * tells ScratchPage which card to show and whether to play the prompt, win or hoop animations.
 * m_listUse records which cards are used so the prompt is skipped for them; SetTabInit must run
 * before any navigation, since it sizes that list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
    public class SelectScratchCard : MonoBehaviour
    {
        public ScratchPage m_scratchPage;

        UIButton m_btnPrevious;
        UIButton m_btnNext;

        UIButton m_btnFirst;
        UIButton m_btnLast;
        GameObject m_bottomButtonObg;

        /// <summary>
        /// Template cloned for each tab; each clone is moved under this prefab's parent by the Tab
        /// constructor.
        /// </summary>
        public GameObject m_tabPrefab;

        /// <summary>
        /// These lists only grow; entries beyond the current card count stay in place but hidden.
        /// </summary>
        public List<Tab> m_listTabs = new List<Tab>();
        public List<bool> m_listUse = new List<bool>();

        /// <summary>
        /// When true, left and right wrap around the ends and skip both the sound and all
        /// button-state changes.
        /// </summary>
        public bool loop;

        /// <summary>
        /// Current card, kept within 0 to m_iBuyCardCount - 1 by the handlers below.
        /// </summary>
        int m_iIndex;
        int m_iBuyCardCount;

        /// <summary>
        /// Horizontal spacing between neighbouring tabs, in local units.
        /// </summary>
        public float m_deltaX = 20f;

        //UI初始化
        public void Init()
        {           
            //給予按鈕名稱
            m_btnPrevious = transform.Find("btnPrevious").GetComponent<UIButton>();
            // Each child must carry exactly these names, because OnBtnClick later tells First and
            // Last apart by name.
            m_btnNext = transform.Find("btnNext").GetComponent<UIButton>();
            m_bottomButtonObg = transform.Find("BottomButton").gameObject;
            m_btnFirst = m_bottomButtonObg.transform.Find("btnFirst").GetComponent<UIButton>();
            m_btnLast = m_bottomButtonObg.transform.Find("btnLast").GetComponent<UIButton>();
            //給予按鈕監聽
            UIEventListener.Get(m_btnPrevious.gameObject).onClick = OnClickLeft;
            UIEventListener.Get(m_btnNext.gameObject).onClick = OnClickRight;
            // First and Last share one handler and plain assignment replaces any earlier onClick.
            UIEventListener.Get(m_btnFirst.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_btnLast.gameObject).onClick = OnBtnClick;
        }

        public void BottomButtonIsActive(bool isActive)
        {
            m_bottomButtonObg.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 初始化Tab
        /// </summary>
        /// <param name="buyCardCount"></param>
        public void SetTabInit(int buyCardCount)
        {
            m_iBuyCardCount = buyCardCount;

            float posX = 0f;
            //重設Tab
            for(int index = 0; index < m_listTabs.Count; ++index)
            {
                // Hides every existing tab and clears its use flag, so tabs left over from a
                // larger earlier purchase do not stay visible.
                m_listTabs[index].Reset();
                m_listUse[index] = false;
            }

            while (m_listUse.Count < m_iBuyCardCount)
            {
                m_listUse.Add(false);
            }

            while (m_listTabs.Count < m_iBuyCardCount)
            {
                // The new tab is named after its index, so the fourth tab created becomes "tab3".
                m_listTabs.Add(new Tab(NGUITools.AddChild(gameObject, m_tabPrefab), m_tabPrefab));
                m_listTabs[m_listTabs.Count - 1].SetName(m_listTabs.Count - 1);
            }

            //設置位置
            posX = -(m_iBuyCardCount - 1f) / 2f * m_deltaX;
            // The start x centres the row on zero. Example: 4 cards with m_deltaX 20 start at -30
            // and give -30, -10, 10, 30; a single card sits at 0.
            for (int index = 0; index < m_iBuyCardCount; ++index)
            {
                m_listTabs[index].SetActive(true);
                m_listTabs[index].SetPosX(posX);
                posX += m_deltaX;

                // Only the first tab is lit after setup.
                m_listTabs[index].SetSprite(index == 0);
            }
        }

        /// <summary>
        /// 設定選卡按鈕狀態
        /// </summary>
        public void ResetButtonState()
        {
            // Matches the state of standing on the first card.
            SetBtnPreviousIsEnabled(false);
            SetBtnNextIsEnabled(true);
            SetBtnFirstIsEnabled(false);
            SetBtnLastIsEnabled(true);
        }

        /// <summary>
        /// 大獎選卡時設定左右按鈕狀態
        /// </summary>
        /// <param name="cardIndex"></param>
        public void SelectBigWinCard(int cardIndex)
        {
            // The first-card branch is checked first, so with a single card (last index 0) this
            // branch wins and Next and Last stay enabled.
            if (cardIndex == 0)
            {
                SetBtnPreviousIsEnabled(false);
                SetBtnFirstIsEnabled(false);
                SetBtnNextIsEnabled(true);
                SetBtnLastIsEnabled(true);
            }
            else if(cardIndex == (m_iBuyCardCount - 1))
            {
                SetBtnNextIsEnabled(false);
                SetBtnLastIsEnabled(false);
                SetBtnPreviousIsEnabled(true);
                SetBtnFirstIsEnabled(true);
            }
            else
            {
                SetBtnPreviousIsEnabled(true);
                SetBtnNextIsEnabled(true);
                SetBtnFirstIsEnabled(true);
                SetBtnLastIsEnabled(true);
            }
            m_iIndex = cardIndex;
            // The waiting flag makes SetCard close the prompt and start the waiting hoop animation
            // instead of the normal prompt.
            SetCard(cardIndex, true);
        }

        /// <summary>
        /// 跳至第一張或最後一張卡
        /// </summary>
        /// <param name="obj"></param>
        void OnBtnClick(GameObject obj)
        {
            AudioSource audio = null;
            // Any name other than the two below does nothing, and neither case checks whether the
            // button was already disabled.
            switch (obj.name)
            {
                case "btnFirst":
                    audio = SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_DrawerOpen);
                    SetTabFirstState();
                    break;

                case "btnLast":
                    SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_DrawerOpen);
                    SetTabLastState();
                    break;
            }            
        }

        /// <summary>
        /// 配置第一張卡狀態
        /// </summary>
        void SetTabFirstState()
        {
            m_iIndex = 0;
            SetCard(0);

            SetBtnPreviousIsEnabled(false);
            SetBtnFirstIsEnabled(false);
            SetBtnNextIsEnabled(true);
            SetBtnLastIsEnabled(true);
        }

        /// <summary>
        /// 配置最後一張卡狀態
        /// </summary>
        void SetTabLastState()
        {
            m_iIndex = (m_iBuyCardCount - 1);
            SetCard(m_iBuyCardCount - 1);

            SetBtnNextIsEnabled(false);
            SetBtnLastIsEnabled(false);
            SetBtnPreviousIsEnabled(true);
            SetBtnFirstIsEnabled(true);
        }

        /// <summary>
        /// 切換到指定Tab
        /// </summary>
        /// <param name="index"></param>
        void ClickTab(int index)
        {
            // Loops over every tab, hidden ones included, lighting only the one at index.
            for(int i = 0; i < m_listTabs.Count; ++i)
            {
                Tab tab = m_listTabs[i];
                tab.SetSprite(i == index);
            }
        }

        /// <summary>
        /// 左按鈕
        /// </summary>
        /// <param name="go"></param>
        void OnClickLeft(GameObject go)
        {
            // Decrements first, then fixes the range. Looping example: with 3 cards at index 0,
            // the index goes to -1 and wraps to 2. In looping mode no sound plays and no button
            // state changes.
            m_iIndex--;
            if(loop) {
                if(m_iIndex < 0)
                {
                    m_iIndex = m_iBuyCardCount - 1;
                }
            } else {
                var audio = SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_DrawerOpen);

                //設置另一個按鈕為true
                SetBtnNextIsEnabled(true);
                // Moving left always makes forward movement possible again.
                SetBtnLastIsEnabled(true);

                // Example without looping: from index 1 the index goes to 0 and Previous and First
                // are disabled. An extra call at 0 goes to -1 and is clamped back to 0.
                if (m_iIndex <= 0)
                {
                    SetBtnPreviousIsEnabled(false);
                    SetBtnFirstIsEnabled(false);

                    if (m_iIndex < 0)
                    {
                        m_iIndex = 0;
                    }
                }
            }
            SetCard(m_iIndex);
        }

        /// <summary>
        /// 右按鈕
        /// </summary>
        /// <param name="go"></param>
        void OnClickRight(GameObject go)
        {
            // With 3 cards: from index 1 the index reaches 2, the last, and Next and Last turn
            // off. When looping, index 2 becomes 3 and wraps to 0.
            m_iIndex++;
            if (loop)
            {
                if (m_iIndex > m_iBuyCardCount - 1)
                {
                    m_iIndex = 0;
                }
            } else {
                var audio = SoundManager.GetInstance.PlayOnce((int)Game79Main.eClipIndex.v1_DrawerOpen);

                SetBtnPreviousIsEnabled(true);
                SetBtnFirstIsEnabled(true);

                if (m_iIndex >= m_iBuyCardCount - 1)
                {
                    SetBtnNextIsEnabled(false);
                    SetBtnLastIsEnabled(false);

                    if (m_iIndex > m_iBuyCardCount - 1)
                    {
                        m_iIndex = m_iBuyCardCount - 1;
                    }
                }
            }
            SetCard(m_iIndex);
        }
        /// <summary>
        /// 切換到指定卡片
        /// </summary>
        /// <param name="index"></param>
        private void SetCard(int index, bool isWait = false)
        {
            // On a normal switch the prompt animation plays only for cards not yet marked used; a
            // waiting switch always forces it closed.
            if (!isWait)
            {
                if (!m_listUse[index])
                {
                    m_scratchPage.PromptAniIsPlay(true);
                }
                else
                {
                    m_scratchPage.PromptAniForcedClose();
                }
            }
            else
            {
                m_scratchPage.PromptAniForcedClose();
            }
            
            ClickTab(index);
            m_scratchPage.SetScratchTriggerCard(index);
            // Shows only the chosen card among indexes 0 to m_iBuyCardCount - 1. The waiting flag
            // goes only to the card being shown.
            for (int i = 0; i < m_iBuyCardCount; ++i)
            {
                if (i == index)
                {
                    m_scratchPage.SetShowScratchCard(index, true, isWait);
                }
                else
                {
                    m_scratchPage.SetShowScratchCard(i, false);
                }
            }

            //檢查卡片刮刮是否有金額，如果有金額直接出現Lottery Winner動畫
            m_scratchPage.CheckCardIsWinAni(index, isWait);

            if(isWait)
                m_scratchPage.WaitTriggerHoopAni();
            // The hoop animation starts only when ScratchPage allows it, the card has a win above
            // zero, and its win-amount picture is not shown yet.
            if (m_scratchPage.GetIsSelectCardHoopAni())
            {
                if (m_scratchPage.GetSingleCardWinMoney(index) > 0)
                {
                    if (!m_scratchPage.GetIsShowWinMoneyNumPic(index))
                    {
                        m_scratchPage.SetHoopAni(true);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the current card, or every entry in the list including hidden ones, as used. Later
        /// SetCard calls then close the prompt for those cards instead of playing it.
        /// </summary>
        public void SetCardUse(bool isAllUse = false)
        {
            if(isAllUse)
            {
                for (int index = 0; index < m_listUse.Count; ++index)
                {
                    m_listUse[index] = true;
                }
            } else {
                m_listUse[m_iIndex] = true;
            }
        }

        public void SetBtnPreviousIsEnabled(bool isEnabled)
        {
            m_btnPrevious.isEnabled = isEnabled;
        }

        public void SetBtnNextIsEnabled(bool isEnabled)
        {
            m_btnNext.isEnabled = isEnabled;
        }

        public void SetBtnFirstIsEnabled(bool isEnabled)
        {
            m_btnFirst.isEnabled = isEnabled;
        }

        public void SetBtnLastIsEnabled(bool isEnabled)
        {
            m_btnLast.isEnabled = isEnabled;
        }

        public int GetCurrentCardIndex()
        {
            return m_iIndex;
        }

        /// <summary>
        /// Restores the first tab and first-card button state without calling SetCard, so the card
        /// shown by ScratchPage is not changed here.
        /// </summary>
        public void Reset()
        {
            m_iIndex = 0;
            ClickTab(m_iIndex);

            SetBtnPreviousIsEnabled(false);
            SetBtnFirstIsEnabled(false);
            SetBtnNextIsEnabled(true);
            SetBtnLastIsEnabled(true);
        }
    }
}

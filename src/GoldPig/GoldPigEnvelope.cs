/*
 * Drives one clickable red-envelope prize slot in an NGUI view. Idle resets it to the closed,
 * unclickable look. Open marks it as the picked slot and lifts its sprites above the others.
 * SetCard or SetMoney then reveal the prize, styled by whether Open ran first. Clicks are reported
 * through OnBtnClick with an index parsed from the GameObject's name.
 */
using UnityEngine;
using System;

namespace GoldPig
{
    public class GoldPigEnvelope : MonoBehaviour
    {

        public Action<int> OnBtnClick;
        public UISprite m_spEnvelope;
        public UISprite m_spRewardBG;
        public UILabel m_Label;
        [SerializeField]
        private BoxCollider m_Collider;
        public UISpriteAnimation m_SPAni = null;
        /// <summary>
        /// Set by Open and cleared by Idle. It picks the highlighted or plain reveal style, and it
        /// tells Idle whether the depth raise must be undone.
        /// </summary>
        private bool m_bOpen = false;

        private Color OpenColor = new Color(0.9960784f, 0.003921569f, 0.8666667f);
        private Color CloseColor = new Color(0.854902f, 0.854902f, 0.854902f);

        /// <summary>
        /// Write-only: toggling the collider decides whether NGUI can deliver OnClick to this slot.
        /// </summary>
        public bool BtnEnabled
        {
            set
            {
                m_Collider.enabled = value;
            }
        }

        public void Idle()
        {
            BtnEnabled = false;
            NGUITools.SetActive(m_spRewardBG.gameObject, false);
            m_spEnvelope.spriteName = "redbag01_1";
            m_Label.text = string.Empty;
            // Open raised both depths by 2, so only an opened envelope is lowered back; a closed
            // one keeps its base depth.
            if (m_bOpen)
            {
                m_spEnvelope.depth -= 2;
                m_spRewardBG.depth -= 2;
            }
            m_bOpen = false;
            m_SPAni.Pause();
        }

        public void Open()
        {
            m_spEnvelope.spriteName = "redbag01_2";
            m_Label.text = string.Empty;
            m_bOpen = true;
            m_spEnvelope.depth += 2;
            m_spRewardBG.depth += 2;
        }

        public void SetCard(int Result)
        {
            m_Label.text = Lobby.ItemInfo.GetCardName(Result);
            if (m_bOpen)
            {
                m_spRewardBG.spriteName = "award_bg_2";
                m_Label.color = OpenColor;
                m_SPAni.namePrefix = "redbag01_6_";
                m_SPAni.ResetToBeginning();
            }
            else
            {
                m_spRewardBG.spriteName = "award_bg_1";
                m_Label.color = CloseColor;
                m_spEnvelope.spriteName = "redbag01_4";
            }
            NGUITools.SetActive(m_spRewardBG.gameObject, true);

        }

        public void SetMoney(int Result)
        {
            m_Label.text = Result.ToString() + "萬\n銀幣";
            if (m_bOpen)
            {
                m_spRewardBG.spriteName = "award_bg_2";
                m_Label.color = OpenColor;
                m_SPAni.namePrefix = "redbag01_5_";
                m_SPAni.ResetToBeginning();
            }
            else
            {
                m_spRewardBG.spriteName = "award_bg_1";
                m_Label.color = CloseColor;
                m_spEnvelope.spriteName = "redbag01_3";
            }
            NGUITools.SetActive(m_spRewardBG.gameObject, true);
        }

        /// <summary>
        /// NGUI's event system calls this on click. The slot index is the GameObject's name, so an
        /// object named "3" reports 3, and a non-numeric name leaves TryParse's 0.
        /// </summary>
        private void OnClick()
        {
            if (OnBtnClick != null)
            { 
                int iIndex = 0;
                int.TryParse(name, out iIndex);
                OnBtnClick(iIndex);
            }
        }
    }
}

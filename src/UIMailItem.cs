/*
 * Shows a mail attachment as an icon chosen by item type plus a count. It exposes the claim
 * button's click list so UIMailDisplayer can attach its handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class UIMailItem : MonoBehaviour
{
    [SerializeField] private UISprite m_spItemIcon;
    [SerializeField] private UIButton m_BtnGetItem;
    [SerializeField] private UILabel m_txtItemCount;



    public List<EventDelegate> OnBtnGetItemClick { get { return m_BtnGetItem.onClick; } }


    public void SetItem(int itemType, int itemCount)
    {
        // Type 0 hides the whole attachment. Types 1 and 2 get separate coin sprites, and every
        // other value gets the card sprite. F0 prints the count with no decimals, so 5000 shows as
        // 5000.
        switch(itemType)
        {
            case 0:
                gameObject.SetActive(false);
                break;
            case 1:
                gameObject.SetActive(true);
                m_spItemIcon.spriteName = "PileCoin0";
                m_txtItemCount.text = itemCount.ToString("F0");
                break;
            case 2:
                gameObject.SetActive(true);
                m_spItemIcon.spriteName = "PileCoin1";
                m_txtItemCount.text = itemCount.ToString("F0");
                break;
            default:
                gameObject.SetActive(true);
                m_spItemIcon.spriteName = "PileCard";
                m_txtItemCount.text = itemCount.ToString("F0");
                break;
        }
    }

    public void SetBtnEnabled(bool b)
    {
        m_BtnGetItem.isEnabled = b;
    }

    public void SetBtnType(bool bReceived)
    {
        // Only the disabled-state sprite changes, so it is seen only while the button is disabled.
        // SetState with immediate set to true redraws at once, so the new sprite appears without
        // waiting for a state change.
        m_BtnGetItem.disabledSprite = bReceived ? "Received" : "Btn_Receive4";
        m_BtnGetItem.SetState(m_BtnGetItem.state, true);
    }
}

/*
 * Lets the player pick a friend as the mail addressee from a scrolling, recycled list. Open loads
 * the lobby's friend list into SetContents, which clears the selection and resizes the scroll
 * area. The wrap content then calls OnReInitializeItem for each visible slot; that method keeps,
 * frees or takes pooled rows for the slot's friend. Selecting a row stores its name and enables
 * OK. OK or Cancel passes that name, or an empty one, to the write form, whose Init hides this
 * list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class UIMailFriendList : MonoBehaviour
{
    [SerializeField] private UIWriteMail                    m_WriteMail;
    public UIScrollView m_ScrollView;
    public Lobby.EnhancedWrapContent m_WrapContent;
    public UIWidget m_ScrollViewBound;
    public PrefabInstancePool m_Pool;
    [SerializeField] private UIButton                   m_btnOK;
    [SerializeField] private UIButton                   m_btnCancel;
    
    private List<Lobby.FriendInfo>                      m_AllFriendInfos;
    private List<UIMailFriendListItem>                  m_CurrentUsedItem;
    private string m_SelectedName;

    public void Open()
    {
        if (!XMain.isDestroy && XMain.instance != null && XMain.instance.lobby != null)
        {
            NGUITools.SetActive(gameObject, true);
            SetContents(XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData);
        }
    }

    public void SetContents(List<Lobby.FriendInfo> AllFriendInfos)
    {
        m_CurrentUsedItem.Clear();
        m_SelectedName = string.Empty;
        m_AllFriendInfos = AllFriendInfos;
        ResetUI();
        ResetToggle();
        m_btnOK.isEnabled = false;
    }

    public void ResetUI()
    {
        m_WrapContent.maxIndex = 0;
        // Indices run downward from 0. With 5 friends, minIndex is -5, giving six slots, and the
        // slot after the last friend maps to an empty entry that gets hidden. With no friends,
        // minIndex stays -1.
        m_WrapContent.minIndex = Mathf.Min(-1,-m_AllFriendInfos.Count);
        m_WrapContent.SortAlphabetically();
        // The height covers at least one row, so an empty list still has a scroll bound. For
        // example, 5 friends with an itemSize of 100 give a height of 500.
        m_ScrollViewBound.height = Mathf.Max(m_AllFriendInfos.Count, 1) * m_WrapContent.itemSize;
        m_ScrollView.verticalScrollBar.Set(0f, false);
        m_ScrollView.UpdatePosition();            
    }

    private void Awake()
    {
        m_AllFriendInfos = new List<Lobby.FriendInfo>();
        m_CurrentUsedItem = new List<UIMailFriendListItem>();
        EventDelegate.Add(m_btnOK.onClick, OnBtnOkClick);
        EventDelegate.Add(m_btnCancel.onClick, OnBtnCancelClick);
        m_WrapContent.onInitializeItem += OnReInitializeItem;
    }

    private void OnReInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Negated because the wrap content counts downward: realIndex -3 becomes friend 3.
        // Positive wrap indices become negative here and are skipped.
        realIndex = -realIndex;
        if (realIndex < 0)
        {
            return;
        }

        Lobby.FriendInfo info;
        if (realIndex < m_AllFriendInfos.Count)
        {
            info = m_AllFriendInfos[realIndex];
        }
        else
        {
            info = new Lobby.FriendInfo {m_Name = string.Empty};
        }
        var item = go.GetComponentInChildren<UIMailFriendListItem>(true);
        UIMailFriendListItem currentuseditem = null;

        // A slot that already holds this friend's row keeps it. Any other row in the slot is
        // reset, unhooked and returned to the pool before a new one is taken.
        if (item != null)
        {
            if (!string.IsNullOrEmpty(info.m_Name) && item.m_sName.Equals(info.m_Name))
            {
                currentuseditem = item;
                if (!m_CurrentUsedItem.Contains(currentuseditem))
                {
                    m_CurrentUsedItem.Add(currentuseditem);
                }
            }
            else
            {
                item.Reset();
                item.OnToggleEvent -= OnToggleItem;
                m_CurrentUsedItem.Remove(item);
                m_Pool.Free(item.GetType(), item.gameObject);
            }
        }

        if (string.IsNullOrEmpty(info.m_Name))
        {
            go.SetActive(false);
            return;
        }

        if (currentuseditem == null)
        {
            currentuseditem = m_Pool.Obtain(typeof(UIMailFriendListItem)).GetComponent<UIMailFriendListItem>();
            m_CurrentUsedItem.Add(currentuseditem);
            currentuseditem.SetInfo(info);
            currentuseditem.OnToggleEvent += OnToggleItem;
            // The stored selection is restored, without raising a toggle event, when its row
            // scrolls back into view.
            if (info.m_Name.Equals(m_SelectedName))
            {
                currentuseditem.SetSelected(true, false);
                currentuseditem.SetSelectable(false);
            }
            else
            {
                currentuseditem.SetSelected(false, false);
                currentuseditem.SetSelectable(true);
            }

            // Parented with worldPositionStays false so the pooled row takes on the slot's local
            // layout.
            currentuseditem.transform.SetParent(go.transform, false);
            if (!currentuseditem.gameObject.activeSelf)
            {
                currentuseditem.gameObject.SetActive(true);
            }
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }
    }

    private void OnToggleItem(object sender, bool toggleValue)
    {
        // Only a toggle turning on matters. Turning one off keeps the last chosen name and leaves
        // the OK state as it is.
        if (!toggleValue)
        {
            return;
        }

        var idx = sender as UIMailFriendListItem;
        if(idx == null)
        {
            return;
        }
        m_SelectedName = idx.m_sName;
        m_btnOK.isEnabled = true;
    }

    private void ResetToggle()
    {
        // Turns off whichever toggle in group 171 is on, without notifying, so no row stays
        // checked when the list opens again.
        var activeToggle = UIToggle.GetActiveToggle(171);
        if (activeToggle != null)
        {
            activeToggle.Set(false, false);
        }
    }

    private void OnBtnOkClick()
    {
        ResetToggle();
        m_WriteMail.Init(m_SelectedName, false);
    }

    private void OnBtnCancelClick()
    {
        ResetToggle();
        m_WriteMail.Init(string.Empty, false);
    }
}

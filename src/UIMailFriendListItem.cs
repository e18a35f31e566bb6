/*
 * One friend row in the picker. It holds the friend's name, loads that friend's photo, and passes
 * on its toggle changes as OnToggleEvent with itself as sender so the list can read m_sName.
 */
using UnityEngine;

public class UIMailFriendListItem : MonoBehaviour
{
    public event OnToggleEventHandler OnToggleEvent;
    public delegate void OnToggleEventHandler(object sender, bool value);

    public string m_sName;
    [SerializeField] private Public.UITextureWithUserPhoto m_HeadShot;
    [SerializeField] private UILabel m_txtName;
    [SerializeField] private UIToggle m_toggle;

    public void SetInfo(Lobby.FriendInfo info)
    {
        // Reset runs first to drop the previous photo and name, because pooled rows are reused for
        // other friends.
        Reset();
        m_sName = info.m_Name;
        m_txtName.text = m_sName;
        m_HeadShot.LoadPhotoWithCache(m_sName);
        SetSelected(false, false);
    }

    public void Reset()
    {
        m_HeadShot.Reset();
        m_sName = string.Empty;
    }

    public void SetSelected(bool state, bool notify)
    {
        // Acts only on a real change. It snaps without animation by forcing instantTween on and
        // then restoring it.
        if (m_toggle.value != state)
        {
            var temp = m_toggle.instantTween;
            m_toggle.instantTween = true;
            m_toggle.Set(state, notify);
            m_toggle.instantTween = temp;
        }
    }

    public void SetSelectable(bool value)
    {
    }


    private void Awake()
    {
        EventDelegate.Add(m_toggle.onChange, OnToggle);
    }

    private void OnToggle()
    {
        if (OnToggleEvent != null)
        {
            OnToggleEvent(this, m_toggle.value);
        }
    }
}

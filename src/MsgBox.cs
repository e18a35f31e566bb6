/*
 * Shows a confirm box with sure and cancel buttons that stacks messages. Show pushes a message
 * with its two callbacks and displays it. A click runs the top entry's callback, pops it, and then
 * shows the next message or hides the box. The box is created on first use of Instance from
 * GASHAPI's prefab and parented under the GASHAPI object, so GASHAPI.Instance must exist by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MsgBox : MonoBehaviour
{
    private static MsgBox m_MsgBox = null;
    private List<MsgBoxInfo> m_AllMsg = new List<MsgBoxInfo>();
    public static MsgBox Instance
    {
        get
        {
            if (m_MsgBox == null)
            {
                m_MsgBox = Instantiate(GASHAPI.Instance.m_MsgBoxPrefab).GetComponent<MsgBox>();
                m_MsgBox.transform.SetParent(GASHAPI.Instance.transform);
                m_MsgBox.transform.localScale = Vector3.one;
                m_MsgBox.transform.localPosition = new Vector3(75,0);
            }
            return m_MsgBox;
        }
    }
    public Button m_SureBtn;
    public Button m_CancelBtn;
    public Text m_Content;

    public delegate void ClickEvent();

    private void Awake()
    {
        // Both buttons go through OnBtnClick, which tells them apart by their GameObject.
        m_SureBtn.onClick.AddListener(()=> { OnBtnClick(m_SureBtn.gameObject); });
        m_CancelBtn.onClick.AddListener(() => { OnBtnClick(m_CancelBtn.gameObject); });
    }

    void OnBtnClick(GameObject Sender)
    {
        // A click with nothing queued does nothing.
        if (m_AllMsg.Count <= 0) return;
        int Index = m_AllMsg.Count - 1;

        if (Sender.Equals(m_SureBtn.gameObject))
        {
            // The callback runs before the entry is removed, so a Show called from inside the
            // callback is added above this entry. RemoveAt uses the saved index, so the new entry stays.
            if (m_AllMsg[Index].m_SureClick != null) m_AllMsg[Index].m_SureClick();
        }
        else if (Sender.Equals(m_CancelBtn.gameObject))
        {
            if (m_AllMsg[Index].m_CancelClick != null) m_AllMsg[Index].m_CancelClick();
        }
        m_AllMsg.RemoveAt(Index);

        // The text falls back to the entry below, so stacked messages are answered newest first.
        if(m_AllMsg.Count == 0)gameObject.SetActive(false);
        else m_Content.text = m_AllMsg[m_AllMsg.Count - 1].Msg;
    }


    public void Show(String Message, ClickEvent SureClick, ClickEvent CancelClick)
    {
        m_AllMsg.Add(new MsgBoxInfo
        {
            Msg = Message,
            m_SureClick = SureClick,
            m_CancelClick = CancelClick
        });

        // The newest message always replaces the visible text.
        m_Content.text = Message;

        if(!gameObject.activeSelf)
        gameObject.SetActive(true);
    }//public void Show(...)

    private struct MsgBoxInfo
    {
        public String Msg;
        public ClickEvent m_SureClick;
        public ClickEvent m_CancelClick;
    }

}//public class MsgBox : MonoBehaviour

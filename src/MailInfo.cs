/*
 * Holds one mail's sender, deadline, texts, link and attached item, plus a read status that can be
 * observed through UniRx.
 */
using System;
using UniRx;
using UnityEngine;


public class MailInfo
{
	public long m_stid = 0;
	public string m_sender;
	public DateTime m_deadline;
	public string m_sTitle;
	public string m_sInfo;
	public string m_sLink;
	public int m_itemType = 0;
	public int m_itemCount = 0;
	/// <summary>
	/// Starts as UnRead; subscribers to Status are notified when it changes.
	/// </summary>
	private ReactiveProperty<MailStatus> m_mailStatus = new ReactiveProperty<MailStatus>(MailStatus.UnRead);

    public IReactiveProperty<MailStatus> Status
    {
        get { return m_mailStatus; }
    }
}

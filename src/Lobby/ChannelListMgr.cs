/*
 * Keeps a list of chat channels and supplies rows for a SliderPanel that calls back into
 * repaintAsk. AddChannel and RemoveChannel change the data. UpdateInOutPeopleCount adds up joins
 * and leaves since the last head count. Every 900 Update calls, UpdatePopularity rates each
 * channel and resets those sums. Clicking a row joins that channel, or opens a password prompt for
 * a locked one, by sending a join packet.
 */
using System.Collections;
using UnityEngine;

namespace Lobby
{
    [System.Obsolete("Deprecated")]
	public class ChannelListMgr : MonoBehaviour,ScrolledPanelDataCenter
	{
		public GameObject m_ChannelListPage;
	 	public UILabel	m_ChannelName;
        public UILabel m_ChannelPeople;
		public UISprite	m_DirBtn;
		public UISprite m_ChannelPopular;
		public SliderPanel  m_List;
        /// <summary>
        /// Counts Update calls since the last popularity pass.
        /// </summary>
        private int m_UpdatePopularityCount;

		/// <summary>
		/// A value type stored in an ArrayList: each read unboxes a copy, so every change must be
		/// written back with m_ChannelListData[i] = channel or it is lost.
		/// </summary>
		public struct ChannelInfo
		{
			public string ChannelName;
			public int People;
			public bool Locked;
			public bool Popular;
			public int PrePeople;
			public int InPeopleCount;
			public int OutPeopleCount;
		}

        /// <summary>
        /// Position in this list is the row index that SliderPanel passes to repaintAsk.
        /// </summary>
        public ArrayList  m_ChannelListData = new ArrayList();
        /// <summary>
        /// Minimum share of joins among all moves for a channel to count as popular.
        /// </summary>
        private readonly float PopularPoint = 0.45f;
        /// <summary>
        /// Counted in frames, so the wall-clock period depends on the frame rate.
        /// </summary>
        private readonly int UpdatePopularityTick = 900;

        // Use this for initialization
		void  Start () {
            m_List.m_DataCenter = this;
			m_List.AddItem(true);
			m_List.RemoveItem(true);
			m_List.UpdateItem();
            // Starts hidden; SetVisibile rebuilds the rows each time the list is opened.
            NGUITools.SetActive(m_ChannelListPage, false);
		}
		
		/// <summary>
		/// Rows are refilled through repaintAsk, so the handler reads the channel name from the
		/// row's label when clicked instead of binding a name here.
		/// </summary>
		public void OnNameListInitialized()
		{
			Transform child = m_List.m_Container.transform;
			for( int i = 0; i < child.childCount; ++i )
			{
				UIEventListener.Get(child.GetChild(i).gameObject).onClick = OnItemClick;
			}
		}
        void Update()
        {
           m_UpdatePopularityCount ++;

            if (m_UpdatePopularityCount >= UpdatePopularityTick)
            {
                UpdatePopularity();
                m_UpdatePopularityCount = 0;
            }
        }

        /// <summary>
        /// Adds the change since PrePeople to the join or leave sum, then sets PrePeople to the
        /// current count. Example: PrePeople 10 and People 14 gives InPeopleCount += 4; a later
        /// People of 11 gives OutPeopleCount += 3.
        /// </summary>
        public void UpdateInOutPeopleCount()
        {
            ChannelInfo channel;
            int Interval;
            int i;
            for (i=0; i<m_ChannelListData.Count; i++)
            {
                channel = (ChannelInfo)m_ChannelListData[i];
                if (channel.PrePeople == channel.People)
                    continue;
                Interval = channel.People - channel.PrePeople;

                if (Interval > 0)    
                    channel.InPeopleCount += Interval;   
                else if (Interval < 0)
                    channel.OutPeopleCount += Mathf.Abs(Interval);

                channel.PrePeople = channel.People;
 
                m_ChannelListData[i] = channel;
            }
         }

        /// <summary>
        /// Rules in order: 200 or more people is popular; 0 or fewer is not; only leaves is not; no
        /// movement keeps the last value; otherwise the join share decides. In the last case
        /// InPeopleCount is above 0, so the divisor is never zero. Example: 9 in, 11 out gives 9/20
        /// = 0.45, which is popular; 4 in, 6 out gives 0.4, which is not.
        /// </summary>
        void UpdatePopularity()
        {
            ChannelInfo channel;
            int i;
            float InRatio;
            for (i=0; i<m_ChannelListData.Count; i++)
            {
                channel = (ChannelInfo)m_ChannelListData[i];
                //人數>=200 非常熱門
                if(channel.People >= 200)
                {
                    channel.Popular = true;
                }
                //没有人
                else if(channel.People <= 0)
                {
                    channel.Popular = false;
                }
                //之前惯性冷  变化少
                else if((channel.InPeopleCount == 0 && channel.OutPeopleCount > 0))
                {
                    channel.Popular = false;
                }
                //无人进出
                else if(channel.InPeopleCount == 0 && channel.OutPeopleCount == 0)
                {
                }
                else
                {
                    if (channel.InPeopleCount > 0)
                    {
                        InRatio = (float)channel.InPeopleCount / ((float)(channel.InPeopleCount + channel.OutPeopleCount));

                        if (InRatio >= PopularPoint)
                            channel.Popular = true;
                        else
                            channel.Popular = false;
                    }
                }

                // Resetting means each pass judges only the moves made since the last pass.
                channel.InPeopleCount = 0;
                channel.OutPeopleCount = 0;

                m_ChannelListData[i] = channel;
            }
            m_List.UpdateItem();

            // Keeps the header's arrow for the current channel in step with the list.
            if (!string.IsNullOrEmpty(m_ChannelName.text))
            {
                m_ChannelPopular.spriteName = GetChannelPopular(m_ChannelName.text) ? "up" : "down";
            }
        }
		/// <summary>
		/// Fills a reused row for the given list index. Out-of-range indexes leave the row
		/// unchanged.
		/// </summary>
		public void repaintAsk(int Index, GameObject Sender)
		{
			if(Index >= 0 && Index < m_ChannelListData.Count)
			{
				ChannelInfo channel = (ChannelInfo) m_ChannelListData[Index];
				Transform uiInfo = Sender.transform;
				NGUITools.SetActive(uiInfo.Find("Lock").gameObject, channel.Locked);
				uiInfo.Find("Name").GetComponent<UILabel>().text = channel.ChannelName;
				uiInfo.Find("Count").GetComponent<UILabel>().text = channel.People.ToString();
			    uiInfo.Find("Popular").GetComponent<UISprite>().spriteName = channel.Popular ? "up" : "down";
			}
		}

		/// <summary>
		/// Shows the current channel in the header. People and popularity fall back to 0 and false
		/// when the name is not in the list. It also posts system message 246 followed by the name.
		/// </summary>
		public void SetStayChannelName(string ChannelName)
		{
			m_ChannelName.text = ChannelName;
			m_ChannelPeople.text = GetChannelPeople(ChannelName).ToString();
			m_ChannelPopular.spriteName = GetChannelPopular(ChannelName) ? "up" : "down";
			
			if( XMain.instance.lobby.m_UIPlayerInfo != null )
			{
				if( XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo != null  )
				{
					XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo.UpdateChannelName( BasicInfo.playerName, m_ChannelName.text );
				}
			}

			XMain.instance.lobby.AddSystemMessage( Utility.RentetiaUtility.GetSystemMsg(246) + ChannelName );
		}


		public void OnChannelListClick()
		{
			SetVisibile( !m_ChannelListPage.activeSelf );
		}

		/// <summary>
		/// Clicking the current channel shows message 309. A row whose lock icon is active opens
		/// the password prompt; any other row joins with an empty password.
		/// </summary>
		void OnItemClick(GameObject Sender)
		{
			string ChannelName = Sender.transform.Find("Name").GetComponent<UILabel>().text;
			if( m_ChannelName.text.Equals( ChannelName  ))
			{
				UIMsgBox.Show( Utility.RentetiaUtility.GetSystemMsg(309) ) ;
				
				return;
			}
			
			if( Sender.transform.Find("Lock").gameObject.activeSelf == true )
			{
				XMain.instance.lobby.m_ChatController.m_JoinChannelMgr.Open( ChannelName );
			}
			else
			{
				JoinChannel( ChannelName, string.Empty ); 
			}
		}

		/// <summary>
		/// The packet is a fixed two-byte prefix followed by "name,password" encoded as UTF-16
		/// little-endian.
		/// </summary>
		public void JoinChannel( string ChannelName, string Psw ) {
			
			XMain.instance.send( ByteUtility.Concat( new byte[][] {
				new byte[]{0, 18},
				System.Text.Encoding.Unicode.GetBytes( ChannelName + "," + Psw )}));
		}
		
		/// <summary>
		/// A new name is added with PrePeople equal to Count, so it starts with no pending moves,
		/// and it starts as popular. For a known name only People changes, which leaves a
		/// difference for the next UpdateInOutPeopleCount. Example: People and PrePeople both 10,
		/// then AddChannel(name, 15) gives a join sum of +5 on the next update.
		/// </summary>
		public void AddChannel(string Name, int Count, bool bLocked)
		{
			int result = GetChannelInfoIndexByName( Name );
			if(result == -1)
			{
				ChannelInfo tmp = new ChannelInfo();
				tmp.ChannelName = Name;
				tmp.People = Count;
				tmp.PrePeople = Count;
				tmp.Locked = bLocked;
				tmp.InPeopleCount = 0;
				tmp.OutPeopleCount = 0;
				tmp.Popular = true;
				int index = m_ChannelListData.Add(tmp);
				m_List.AddItem(true);
			}
			else
			{
				ChannelInfo tmp = (ChannelInfo) m_ChannelListData[result];
				tmp.People = Count;
				m_ChannelListData[result] = tmp;
			}
			
			if(m_ChannelName.text.Equals( Name )==true)
			{
				m_ChannelPeople.text = Count.ToString();
			}

		  	// Hidden lists are not refreshed here because opening the page rebuilds them.
		  	if( m_ChannelListPage.activeSelf == true )
			{
				m_List.UpdateItem();
			}
		}

		public void RemoveChannel(string ChannelName)
		{
			int result = GetChannelInfoIndexByName( ChannelName );
			if(result != -1)
			{
				m_ChannelListData.RemoveAt(result);
				// Removes one row from the panel to match the removed entry; the rows are refilled
				// by index.
				m_List.RemoveItem(true);
				if( m_ChannelListPage.activeSelf == true )
				{
					m_List.UpdateItem();
				}
			}
		}
		
		/// <summary>
		/// Linear search with exact, case-sensitive matching; returns the first match or -1.
		/// </summary>
		private int GetChannelInfoIndexByName( string ChannelName )
		{
			for(int i = 0; i < m_ChannelListData.Count; ++i)
			{
				if(((ChannelInfo)m_ChannelListData[i]).ChannelName.Equals( ChannelName ))
				{
					return i;
				}
			}
			
			return -1;
		}
		
		private ChannelInfo? GetChannelInfoByName( string ChannelName )
		{
			int result =  GetChannelInfoIndexByName( ChannelName );
			if( result != - 1)
			{
				return (ChannelInfo?)m_ChannelListData[result];
			}
			
			return null; 
		}
		
		private int GetChannelPeople(string ChannelName)
		{
			ChannelInfo? tmp = GetChannelInfoByName(ChannelName);
			if(tmp!=null)
			{
				return tmp.Value.People;
			}
			return 0;
		}
		private bool GetChannelPopular(string ChannelName)
		{
			ChannelInfo? tmp = GetChannelInfoByName(ChannelName);
			if (tmp != null)
			{
                return tmp.Value.Popular;
            }
            return false;
        }

	  	/// <summary>
	  	/// On show, clears the rows and adds one per channel, then resizes the container. Setting
	  	/// 0.01 and then 0 makes the second assignment a real change even when the bar was already
	  	/// at 0.
	  	/// </summary>
	  	public void SetVisibile( bool bShow )
	 	{
			NGUITools.SetActive( m_ChannelListPage, bShow );
		
			// Update
			if( bShow == true )
			{
				int serverSideObjCount = m_ChannelListData.Count;
				m_List.ClearItem();
				for( int i = 0; i < serverSideObjCount; ++i )
				{
					m_List.AddItem(false);
				}
				m_List.ResizeContainer();
				
				if( m_List.m_SliderBar != null )
				{
					m_List.m_SliderBar.value = 0.01f;
					m_List.m_SliderBar.value = 0;
					m_List.m_ScrollView.UpdateScrollbars();
				}
			}
		}
		
		/// <summary>
		/// Returns an empty string when XMain is destroyed or when any exception is thrown along
		/// the lobby and chat chain.
		/// </summary>
		public static string GetCurrentChannel()
		{
			try
			{
				
				if( !XMain.isDestroy )
				{
					return XMain.instance.lobby.m_ChatController.CurrentChannel;	
				}
			}
			catch
			{
			}

			return string.Empty;
		}
	}
}

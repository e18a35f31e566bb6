/*
 * Runs a timed reveal of cards in a horizontal slider list. Once the list has built its items,
 * every third frame it fades in the next card by list index and marks that entry as faded in, so
 * later repaints show it revealed. After five cards are shown, each further reveal first waits for
 * the current card to be idle, then smoothly moves the slider forward one step. The slider and
 * close buttons stay locked until every card has been revealed.
 */
namespace Game01
{
	using UnityEngine;
	using System;

	public class CFastFlipList : MonoBehaviour , ScrolledPanelDataCenter
	{
		public CFastFlipMgr m_Mother				= null;
	
		public SliderPanelH  m_List 				= null;
		public BoxCollider m_maskCollider			= null;
		public UIButton m_btnSlider					= null;
		public UIButton m_btnClose					= null;

		/// <summary>
		/// Frame counter for the reveal sequence; -1 means the sequence has finished. The scroll
		/// animation also uses it and sets it back to 0.
		/// </summary>
		private int m_iTickTime						= 0;
		/// <summary>
		/// Number of scroll steps taken. When it plus five equals the reveal count, five cards are
		/// visible past the scroll position and a scroll must come before the next reveal.
		/// </summary>
		private int m_iFadeInIndex					= 0;
		private int m_iPlayIndex					= 0;
		private int m_iPlayCount					= 0;

		private float fVelocity						= 0;
		private float fTarget						= 0;
		private float fResult						= 0;
		private bool  m_bScrollMove					= false;

		void Awake() 
		{
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized += this.OnInitialized;
		}

		void Update()
		{
			if (true == m_bScrollMove)
			{
				UpdateListScroll();

				return;
			}

			if (0 <= m_iTickTime)
			{
				m_iTickTime++;

				if (0 == m_iTickTime % 3)
				{
					if (m_iPlayCount < m_Mother.m_listCardInfo.Count)
					{
						// Example: with no scroll yet and five cards shown, the sixth reveal first
						// waits on the child found for the fifth card (m_iPlayIndex).
						if (5 <= m_iPlayCount && m_iFadeInIndex + 5 == m_iPlayCount)
						{
							if (false == m_List.m_Container.transform.GetChild(m_iPlayIndex).GetComponent<CFastFlipCard>().isIdle)
							{
								// Undoing the increment keeps the count on a multiple of three, so
								// the idle check runs again on the next frame.
								--m_iTickTime;
							}
							else
							{
								MoveListScroll();

								++m_iFadeInIndex;
								m_iTickTime = 0;
							}

							return;
						}

						CFastFlipCard otPanel				= null;
						int iChildCount						= m_List.m_Container.transform.childCount;
						m_iPlayIndex						= 0;
						// Linear search for the child showing this list index. If none matches,
						// nothing fades in, but the count still moves on.
						while (iChildCount > m_iPlayIndex)
						{
							otPanel							= m_List.m_Container.transform.GetChild(m_iPlayIndex).GetComponent<CFastFlipCard>();
							if (otPanel.m_iListIndex != m_iPlayCount)
							{
								++m_iPlayIndex;
							}
							else
							{
								otPanel.FadeIn();

								SetFadeInInfo(m_iPlayCount);

								break;
							}
						}

						++m_iPlayCount;
					}
					else
					{
						// Stops the sequence until InitCardList sets the counter back to zero.
						m_iTickTime = -1;

						SetBtnEnabled(true);
						MissionAchieveNetwork.CheckEventStatus();

						if (5 >= m_Mother.m_listCardInfo.Count)
						{
							m_List.GetComponent<UIDragScrollView>().enabled = false;
						}

					}
				}
			}
		}


		public void repaintAsk(int Index, GameObject Sender)
		{
			// Indexes outside the card list are ignored.
			if (true == (0 > Index || Index >= m_Mother.m_listCardInfo.Count))
			{
				return;
			}

			CFastFlipCard cItem					= Sender.GetComponent<CFastFlipCard>();

			SFastFlipCardInfo info				= m_Mother.m_listCardInfo[Index];
			cItem.SetCard(info.iCardID, info.iCount, info.bFadeIn);
			cItem.m_iListIndex					= Index;
		}

		public void InitCardList()
		{
			m_List.ClearItem();

			for (int i = 0; i < m_Mother.m_listCardInfo.Count; i++)
			{
				m_List.AddItem(false);
			}

			m_List.ResizeContainer();
			m_List.m_SliderBar.value			= 0;

			SetBtnEnabled(false);

			m_iTickTime							= 0;
		}

		/// <summary>
		///  생성,초기화 완료 질의
		/// </summary>
		private void OnInitialized()
		{
			int iChildCount						= m_List.m_Container.transform.childCount;
			Transform tRoot						= m_List.m_Container.transform;

			CFastFlipCard         otPanel		= null;
			for(int Index = 0; Index < iChildCount; Index++)
			{
				otPanel							= tRoot.GetChild(Index).GetComponent<CFastFlipCard>();
				if(null != otPanel)
				{
					otPanel.m_MainPage			= m_Mother.m_Mother;
				}
			}

			InitCardList();
		}


		private void SetBtnEnabled(bool bEnabled)
		{
			m_maskCollider.enabled				= !bEnabled;
			m_btnSlider.isEnabled				= bEnabled;
			m_btnSlider.SetState(true == bEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			m_btnClose.isEnabled				= bEnabled;

			if (false == m_Mother.m_Mother.m_bTestMode)
			{
				Lobby.BasicInfo.BackEnabled			= bEnabled;
			}
		}

		private void SetFadeInInfo(int index)
		{
			// The entry is read, changed, then stored back into the list.
			SFastFlipCardInfo info				= m_Mother.m_listCardInfo[index];
			info.bFadeIn						= true;
			m_Mother.m_listCardInfo[index]		= info;
		}

		private void MoveListScroll()
		{
			fVelocity							= 0;
			fResult								= m_List.m_SliderBar.value;
			// The slider's 0 to 1 range is split into Count minus 5 steps; 9 cards gives steps of
			// 0.25.
			fTarget								= fResult + (1f / (m_Mother.m_listCardInfo.Count - 5));

			m_bScrollMove						= true;
		}

		private void UpdateListScroll()
		{
			fResult								= Mathf.SmoothDamp(fResult, fTarget, ref fVelocity, 0.08f);

			m_iTickTime							+= 1;

			// Snaps to the target once within 0.01 or after 15 frames, whichever comes first.
			if (0.01f > (fTarget - fResult) || 15 <= m_iTickTime)
			{
				fResult								= fTarget;
				m_bScrollMove						= false;
				m_iTickTime							= 0;
			}

			m_List.m_SliderBar.value			= fResult;
		}

	}
}

/*
 * Hosts the Game01 screen. On start it announces the game to the server, registers a lobby back
 * handler and polls m_NetIO every 0.1 s through GraphicUpdate. Each message is routed by its
 * second byte to this class or to the box, serial number, flip card, FuDai or trump ticket
 * manager. onClickBack closes whichever manager page is open, checked in a fixed order; when none
 * is open it sends a leave message and loads the Lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Lobby;

namespace Game01
{
	public class Game01 : MonoBehaviour {

		/// <summary>
		/// Use Game01Test to validate without Server
		/// </summary>
		public static bool Game01Test = false;

		public Public.RentetiaIOStream m_NetIO;
		public BoxMgr m_BoxMgr;
		public FuDaiMgr m_FuDaiMgr;
		public SerialNoMgr m_SerialNoMgr;
		public CFlipCardMgr m_FlipCardMgr;
		public TrumpTicketMgr m_TrumpTicketMgr;
		
		void Start()
		{
			if (m_NetIO == null)
			{
				// Falls back to a reader on the same GameObject when none is assigned.
				m_NetIO = GetComponent<Public.RentetiaIOStream>();
			}

			if (!Game01Test && !XMain.isDestroy)
			{
				// 送遊戲啟動
				if (A.Link.NewLogin) {
					// New Login
					XMain.instance.send(new byte[] { (byte)A.Link.Game01Id });
				} else {
					// Native Login
					XMain.instance.send(new byte[] { 0, 101, 25 });
				}
				if (XMain.instance.lobby != null)
				{
					if (XMain.instance.lobby.basicInfo != null) 
					{
						XMain.instance.lobby.basicInfo.addBackEvent( XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate( onClickBack )) ;
					}
				}
			}

			// Cancelling first keeps a second Start from stacking two polling timers.
			CancelInvoke("GraphicUpdate");
			InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);

			if (XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.CheckFromRedEnvelopeCodePageOpen())
				{
					m_TrumpTicketMgr.OnClickTrumpTicketBtn();
				}
			}
			//-----------------------------------
			if (Utility.TeachMgr.isTeach(9))
			{
				Utility.TeachMgr.LoadTeach(9);
			}
		}

		void OnDestroy()
		{
			if (XMain.isDestroy) { return; }
			if (A.Link.NewLogin)
			{
				// Unregisters the service keyed by the main service code plus the game id, only
				// under the new login path.
				XMain.instance.removeService(A.Link.MainServiceCode + A.Link.Game01Id);
			}
		}

		private void GraphicUpdate()
		{
			byte[] Data = new byte[0];
			bool ret;

			// Returns without dispatching when nothing was read, so Data[1] is only indexed for a
			// filled message.
			ret = m_NetIO.read(ref Data);

			if (!ret)
			{
				return;
			}

			switch (Data[1])
			{
			case 1: ret = RcvGame01Info( ref Data); break;
			case 101: ret = RcvLoginResult( ref Data); break;
			case 10: ret = m_BoxMgr.RcvBoxData( ref Data); break;
			case 11: ret = m_SerialNoMgr.RcvSerialNoData( ref Data); break;
			case 12: ret = m_FlipCardMgr.RcvFlipCardData( ref Data); break;
			case 20: m_FuDaiMgr.RcvFuDaiData( ref Data); break;
			case 21: ret = m_TrumpTicketMgr.RcvTrumpTicketData( ref Data); break;
			case 30: break;
			case 100: break;
			}

		}

		/// <summary>
		/// Handles the event of clicking cancel button.
		/// </summary>
		public void onClickBack()
		{
			// In test mode the back button does nothing here.
			if (!Game01Test)
			{	
				if (m_BoxMgr.m_BoxPage)
				{
					m_BoxMgr.m_BoxPage.onClickBack();
					// After closing a page, this handler is registered again with the lobby's back
					// event.
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate(onClickBack));
					SoundManager.GetInstance.DestroyBGMusic();
				}	
				else if (m_FuDaiMgr.m_FuDaiPage)
				{
					m_FuDaiMgr.m_FuDaiPage.onClickBack();
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate(onClickBack));
					SoundManager.GetInstance.DestroyBGMusic();
				}
				else if (m_SerialNoMgr.m_SerialNoPage)
				{
					m_SerialNoMgr.m_SerialNoPage.OnClickCancel();
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate(onClickBack));
				}
				else if (m_FlipCardMgr.m_FlipCardPage)
				{
					m_FlipCardMgr.m_FlipCardPage.OnClickBack();
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate(onClickBack));
				}
				else if (m_TrumpTicketMgr.trumpTicketPage)
				{
					m_TrumpTicketMgr.trumpTicketPage.onClickBack();
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new Lobby.BasicInfo.backDelegate(onClickBack));
					SoundManager.GetInstance.DestroyBGMusic();
				}
				else
				{
					// Sent only when no manager page is open, right before leaving for the Lobby
					// scene.
					byte[] SendData = new byte[3] {0,100,1};
					m_NetIO.write(SendData);
					bool ret= XMain.instance.LoadSceneWithLoading("Lobby");
					
				}
			}
		}

		/// <summary>
		/// Looks the component up by its class name string; callers cast the result, as SerialNoMgr
		/// does. Returns null only when instantiation gives null.
		/// </summary>
		public MonoBehaviour OpenPage(GameObject PagePrefab,string CalssName,Transform Parent)
		{
			GameObject PageTemp = Instantiate(PagePrefab) as GameObject;
			if (PageTemp != null)
			{
				MonoBehaviour PageScript = PageTemp.GetComponent(CalssName) as MonoBehaviour;
				PageScript.transform.parent = Parent;
				PageScript.transform.localScale = new Vector3(1, 1, 1);
				PageScript.transform.localPosition = new Vector3(0, 0, 0);
				return PageScript;
			}
			return null;
		}

		private bool RcvGame01Info(ref byte[] Data)
		{
			// Two big-endian 16-bit counts; bytes 1 and 44 give 1×256+44 = 300.
			m_FuDaiMgr.FuDaiNumber = Data[2] * 256 + Data[3];
			m_BoxMgr.BoxNumber = Data[4] * 256 + Data[5];
			if (m_FuDaiMgr.m_FuDaiPage != null && m_FuDaiMgr.FuDaiNumber > 0)
			{
				m_FuDaiMgr.SetFuDaiExchangeBtnInit();
			}
			if (m_BoxMgr.m_BoxPage != null && m_BoxMgr.BoxNumber > 0)
			{
				m_BoxMgr.SetBoxExchangeBtnInit();
			}
			return true;
		}

		private bool RcvLoginResult(ref byte[] Data)
		{
			// Any result byte other than 1 sends the player back to the Lobby scene.
			if (Data[2] != 1)
			{
				bool ret= XMain.instance.LoadSceneWithLoading("Lobby");
			}

			return true;
		}
	}
}//end of namespcace

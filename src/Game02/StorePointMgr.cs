/*
 * Runs the store top-up flow: it opens a store option page, then sends each choice to a card entry
 * page, an in-scene panel or an external web page, and it handles the server replies. The card
 * serial and password stay in fields across the entry click, the legality reply and the confirmed
 * use. Static timestamps put a 60-second cooldown on the web paths that every instance shares.
 * Point replies update the player's points, open a confirmation box and delete the stored receipt
 * key.
 */
using UnityEngine;
using System;
using Public;
using Utility;
using A;

namespace Game02
{
	public class StorePointMgr : MonoBehaviour
	{
		private enum StoreValueType
		{
			None = 0,
			YoeCard,
			RentetiaGameCard,
			GashCard,
			MOLWeb,
			GASHMember,
        }
		

		private static float StoreMOLIntervalTime = 0;


		public Game02 m_Root;
		public GameObject m_StroePointPrefab;
		public GameObject m_StoreOptionPagePrefabNormal;
		public GameObject m_StoreOptionPagePrefabGash;
		
		public GameObject m_ExchangePointYNBoxPrefab;
		public GameObject m_FirstBuyYNBoxPrefab;
		public GameObject m_UIGASH;
		public Canvas m_UIGASH_Canvas;

		/// <summary>
		/// These are static, so the cooldown holds when the page is reopened. A value of 0 is read
		/// as no earlier attempt.
		/// </summary>
		private static float m_TimeSinceStartMOL = 0;
		private static float m_TimeSinceStartGashAPP = 0;
		private static float StoreGashCardIntervalTime = 0;

		/// <summary>
		/// Set by each success reply, then reused to fill the confirmation box and to build the
		/// exchange packet.
		/// </summary>
		private int m_ExchangePoint = 0;
		private byte m_ExchangeType = 0;
		/// <summary>
		/// Kept after the entry page closes so OnClickUseYoeCard can resend them.
		/// RcvStorePointResult clears them on every reply whose byte 1 is not 42.
		/// </summary>
		private string m_CardPsw = string.Empty;
		private string m_CardSerialNo = string.Empty;
		
		StoreOptionPage m_StoreOptionPage;
		StorePointsPage m_StorePointsPage;
		ExchangePointYNBox m_ExchangePointYNBox;

        /// <summary>
        /// Set by the HandleClick methods. OnStorePointClick reads it to pick the packet, and the
        /// reply handler reads it to pick the success box.
        /// </summary>
        StorePointMgr.StoreValueType m_StroeType = StorePointMgr.StoreValueType.None;

        /// <summary>
        /// Detaches the camera that HandleClickGashCard assigned.
        /// </summary>
        void OnDestroy()
        {
			if(m_UIGASH_Canvas != null)
			{
				m_UIGASH_Canvas.worldCamera = null;
			}
        }

		public void OnOpenSelectStroeTypeClick()
		{
			// Only one option page can be open at a time. OnStorePointClick and closeGASHUI reset
			// this field so the page can open again.
			if(m_StoreOptionPage != null)
				return;
			else
			{
				// The login type decides which prefab variant is opened.
				if(MainService.loginType == MainService.LoginType.LoginByGash)
					m_StoreOptionPage = m_Root.OpenPage<StoreOptionPage>(m_StoreOptionPagePrefabGash, m_Root.transform);
				else
					m_StoreOptionPage = m_Root.OpenPage<StoreOptionPage>(m_StoreOptionPagePrefabNormal, m_Root.transform);
				
				m_StoreOptionPage.Initialize(this);
			}
		}

		public void HandleClickYOECard()
		{
			if(m_Root == null)
				return;

			m_StorePointsPage = m_Root.OpenPage<StorePointsPage>(m_StroePointPrefab, m_Root.transform);
			if(m_StorePointsPage != null)
			{
				var tmp = m_StorePointsPage.transform.localPosition;
				tmp.y = -30;
				m_StorePointsPage.transform.localPosition = tmp;
				m_StroeType = StoreValueType.YoeCard;
				// Both card types share the entry prefab and a 16-character input limit, which
				// matches the exact-length check in OnStorePointClick.
				if(m_StorePointsPage.m_PswInput != null)
				{
					m_StorePointsPage.m_PswInput.characterLimit = 16;
				}
				// OnStorePointClick reads the m_StroeType set just above to choose which packet to
				// send.
				UIEventListener.Get(m_StorePointsPage.transform.Find("SureBtn").gameObject).onClick = OnStorePointClick;
			}
		}
		
		public void HandleClickRentetiaCard()
		{
			m_StorePointsPage = m_Root.OpenPage<StorePointsPage>(m_StroePointPrefab, m_Root.transform);		
			if(m_StorePointsPage != null)
			{
				var tmp = m_StorePointsPage.transform.localPosition;
				tmp.y = -30;
				m_StorePointsPage.transform.localPosition = tmp;
				m_StroeType = StoreValueType.RentetiaGameCard;
				if(m_StorePointsPage.m_PswInput != null)
				{
					m_StorePointsPage.m_PswInput.characterLimit = 16;
				}
				UIEventListener.Get(m_StorePointsPage.transform.Find("SureBtn").gameObject).onClick = OnStorePointClick;
			}			
		}

		public void HandleClickGashCard()
		{
			if(m_Root == null)
				return;

			m_StroeType = StoreValueType.GashCard;
			// The camera is assigned before the panel is activated and is cleared again in
			// OnDestroy.
			m_UIGASH_Canvas.worldCamera = XMain.instance.mainCamera;
			m_UIGASH.SetActive(true);
			// A null banner means it was never loaded or was cleared by closeGASHUI, so the web
			// service check runs again.
			if(m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_BannerImg.texture == null)
			{
				m_UIGASH.GetComponent<UIGashMgr>().CheckWebService();
			}
		}

		public void HandleClickGashMember()
		{
            if (XMain.isDestroy)
                return;

			if(XMain.instance.lobby == null)
				return;
				
			if(m_Root == null)
				return;

			var timeCount = RealTime.time - m_TimeSinceStartGashAPP;

			// Example: a first click at 100 s sends the packet. A click at 145.3 s gives timeCount
			// 45.3, and the wait shown is (int)14.7 + 1 = 15 seconds.
			if(m_TimeSinceStartGashAPP == 0 || timeCount >= 60)
			{
				m_TimeSinceStartGashAPP = RealTime.time;

				// The loading overlay stays up until RcvStoreInfo handles the reply and destroys
				// it.
				XMain.instance.ShowLoading(null, 0, true);

				byte[] headerA = { 2, 6};

				byte[] headerB = { (byte)MainService.ConvertToAccountType(MainService.loginType)} ;
				
				var userAccount = Lobby.BasicInfo.playerName;

				// Encoding.Unicode is UTF-16 little-endian, so a three-letter name gives 6 bytes.
				byte[] data = System.Text.Encoding.Unicode.GetBytes(userAccount);

				byte[] sizePlayerData = NetUtil.ToShortBytes(data.Length);

				// The packet is sent in this order: the two header bytes, the account-type byte,
				// the name bytes, then their length.
				byte[][] bytes = { headerA, headerB, data, sizePlayerData };

				var packetData = NetUtil.Concat(bytes); 
				
				XMain.instance.send(packetData);
			}
			else
			{
				m_StroeType = StoreValueType.None;
				int _time = (int)(60 - timeCount) + 1;
				string systemMsg = RentetiaUtility.GetSystemMsg(102031);
				systemMsg += _time;
				systemMsg += RentetiaUtility.GetSystemMsg(102032);
				UIMsgBox.Show(systemMsg);
			}
        }

		public void HandleClickMOLWeb()
		{
			if(m_Root == null)
				return;

			var timeCount = RealTime.time - m_TimeSinceStartMOL;

			if(m_TimeSinceStartMOL == 0 || timeCount >= 60)
			{
				// The timestamp is set before the XMain and lobby checks, so the cooldown starts
				// even when no page is opened.
				m_StroeType = StoreValueType.MOLWeb;
				m_TimeSinceStartMOL = RealTime.time;
                if (!XMain.isDestroy)
                {
                    if (XMain.instance.lobby != null)
                    {
                        // Integer Random.Range excludes its upper bound, so the host number is 1
                        // or 2 and the two-digit suffix runs from 00 to 58.
                        Application.OpenURL("https://store" + UnityEngine.Random.Range(1, 3) + ".example:6001/mol.html?nick=" + Lobby.BasicInfo.playerName + "&time=" + XMain.instance.lobby.ServerDateTime.ToString("yyyyMMddHHmm") + (UnityEngine.Random.Range(0, 59).ToString("D2")));
                        m_Root.onClickBack();
                    }
                }
			}
			else
			{
				m_StroeType = StoreValueType.None;
				int _time = (int)(60 - timeCount) + 1;
				string systemMsg = RentetiaUtility.GetSystemMsg(102031);
				systemMsg += _time;
				systemMsg += RentetiaUtility.GetSystemMsg(102032);
                UIMsgBox.Show(systemMsg);
			}
		}

		void OnStorePointClick(GameObject Sender)
		{
			m_CardPsw = m_StorePointsPage.GetPsw();
			m_CardSerialNo = m_StorePointsPage.GetSerialNo();

			// TryParse leaves serialNo at 0 on failure, so only a parsed negative number fails
			// this check. Non-numeric text passes on.
			int serialNo = 0;
			bool checkNumber = int.TryParse(m_CardSerialNo, out serialNo);

			if(serialNo < 0)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102033));
				return;
			}

			if(string.IsNullOrEmpty(m_CardSerialNo))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102034));
				return;
			}

			if(string.IsNullOrEmpty(m_CardPsw))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102035));
				return;
			}

			// The password must be exactly 16 characters, the same limit set on the input when the
			// entry page opens.
			if(m_CardPsw.Length != 16)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102036));
				return;
			}

			// The serial is trimmed but the password is sent as typed. They are joined by a comma
			// and encoded as UTF-16.
			var chargingString = m_CardSerialNo.Trim() + "," + m_CardPsw;

			// If no card type was chosen, nothing is sent and the pages stay open.
			if(m_StroeType != StoreValueType.None)
			{
				if(m_StroeType == StoreValueType.YoeCard)
				{
					var re = m_Root.SendPacket(49, System.Text.Encoding.Unicode.GetBytes(chargingString), 2);
				}
				else if(m_StroeType == StoreValueType.RentetiaGameCard)
				{
					var re = m_Root.SendPacket(51, System.Text.Encoding.Unicode.GetBytes(chargingString), 2);
				}
				
				// The option page is destroyed at once and the field nulled, so the next
				// OnOpenSelectStroeTypeClick opens a fresh one.
				Destroy(m_StorePointsPage.gameObject);
				if(m_StoreOptionPage != null)
				{
					GameObject.DestroyImmediate(m_StoreOptionPage.gameObject);
					m_StoreOptionPage = null;
				}
			}
		}
		
		/// <summary>
		/// This is the OK handler of the box shown by RcvYoeCardLegalResult. It resends the stored
		/// card fields, and it returns early if a store reply has already cleared them.
		/// </summary>
		public void OnClickUseYoeCard(GameObject Sender)
		{
			if(m_Root == null)
				return;
			
			if(string.IsNullOrEmpty(m_CardSerialNo))
				return;

			if(string.IsNullOrEmpty(m_CardPsw))
				return;

			var packetCheckResult = m_Root.SendPacket(50, System.Text.Encoding.Unicode.GetBytes(m_CardSerialNo.Trim() + "," + m_CardPsw), 2);
		}

		/// <summary>
		/// Sends the point amount recorded by the last success reply.
		/// </summary>
		public void OnSureExchangePointClick(GameObject Sender)
		{
			if(m_Root == null)
				return;
			
			var packetCheckResult = m_Root.SendPacket(40, NetUtil.GetBytes(m_ExchangePoint), 2);
		}

		/// <summary>
		/// The null check means repeated message-box callbacks open only one confirmation box.
		/// </summary>
		void OnClickStoreSuccess(GameObject Sender)
		{
			if(m_ExchangePointYNBox == null)
			{
				if(m_Root != null)
				{
					m_ExchangePointYNBox = m_Root.OpenPage<ExchangePointYNBox>(m_ExchangePointYNBoxPrefab, m_Root.transform);
					if(m_ExchangePointYNBox != null)
					{
						m_ExchangePointYNBox.SetYNBoxType(m_ExchangeType, m_ExchangePoint);
						m_ExchangePointYNBox.m_StorePointMgr = this;
					}
				}
			}
		}

		/// <summary>
		/// Works like OnClickStoreSuccess, but uses the first-buy prefab when it is set and the
		/// normal prefab otherwise.
		/// </summary>
		void OnClickFirstBuySuccess()
		{
			if(m_ExchangePointYNBox == null)
			{
				if(m_Root != null)
				{
					if(m_FirstBuyYNBoxPrefab != null)
						m_ExchangePointYNBox = m_Root.OpenPage<ExchangePointYNBox>(m_FirstBuyYNBoxPrefab, m_Root.transform);
					else
						m_ExchangePointYNBox = m_Root.OpenPage<ExchangePointYNBox>(m_ExchangePointYNBoxPrefab, m_Root.transform);

					if(m_ExchangePointYNBox != null)
					{
						m_ExchangePointYNBox.SetYNBoxType(m_ExchangeType, m_ExchangePoint);
						m_ExchangePointYNBox.m_StorePointMgr = this;
					}
				}
			}
		}

		string GetGashAPPStorePageHost()
		{
			// Integer Range excludes 3, so the value is 0, 1 or 2 and the default branch is not
			// reached.
			int randomSelector = UnityEngine.Random.Range(0, 3);

			switch(randomSelector)
			{
				case 0: return "https://store1.example:6001/";
				case 1: return "https://store2.example:6001/";
				case 2: return "https://store3.example:6001/";
				default: return "https://store1.example:6001/";
			};
		}

		/// <summary>
		/// Removes the per-player receipt key from PlayerPrefs. It stops early when there is no
		/// player name, no resolved key or no stored key, and it saves only after a deletion.
		/// </summary>
		public static void delReceiptFile()
		{
			if(string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
				return;

			string docFilePath = Lobby.BasicInfo.playerName + ".receipt";

			docFilePath = RentetiaUtility.GetDocFileName(docFilePath);
			
			if(string.IsNullOrEmpty(docFilePath))
				return;

			if(PlayerPrefs.HasKey(docFilePath) == false)
				return;

			PlayerPrefs.DeleteKey(docFilePath);

			PlayerPrefs.Save();
		}

		public bool RcvYoeCardLegalResult(ref byte[] Data)
		{
			// Byte 2 is the status. Any value other than 1 is accepted silently. A value of 1
			// shows the reply text from byte 3 onward in an OK/Cancel box.
			if(Data[2] != 1)
			{
				return true;
			}
			else
			{
				var result = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3);

				result = result + "\n\n" + RentetiaUtility.GetSystemMsg(102037);

				UIMsgBox.Show(result, OnClickUseYoeCard, null, MsgBoxType.MsgBoxType_OkCancel, 0f);
			}
			
			return true;
		}

		public bool RcvStorePointResult(ref byte[] Data)
		{
			if(Data[1] != 42) //如果唔系獎勵儲值returnpacket，其他電子卡，包括揪卡，儲值returnpacket都需要清理
			{
				m_CardPsw = string.Empty;
				m_CardSerialNo = string.Empty;
			}

			// Byte 2 selects the outcome: 1 and 3 credit points, 2 does nothing, and other values
			// fall through. The receipt key is deleted in every case.
			switch(Data[2])
			{
				case 1:
				{
					// Needs bytes 3 to 8. Bytes 6 to 8 become the value passed to
					// UpdatePlayerPoint and bytes 3 to 5 the stored amount, each padded with a
					// leading zero byte to four bytes for ReadInt.
					if(Data.Length >= 9)
					{
						if(m_Root != null && m_Root.m_ExchangePointMgr != null)
						{
							m_Root.m_ExchangePointMgr.UpdatePlayerPoint(NetUtil.ReadInt(new byte[] { 0, Data[6], Data[7], Data[8]}, 0), false);
						}

						UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102111), OnClickStoreSuccess);					

						m_ExchangePoint =  NetUtil.ReadInt(new byte[] { 0, Data[3], Data[4], Data[5]}, 0);
						m_ExchangeType = 0; //first = 0; success = 1; reload = 2
						// The purchase is reported only when m_UseStorePoint is off. tmpPrice is
						// 0.3 times the points, so 1000 points give 300.
						if(RentetiaUtility.m_UseStorePoint == false)
						{
							float tmpPrice = m_ExchangePoint*0.3f;
							RentetiaAppsFlyerConter.Instance.sendThePurchaseHasBeenAccountedFor(tmpPrice.ToString(), "TWD", tmpPrice.ToString());
						}
					}
				}
				break;

				case 2:
				break;

				case 3:
				{
					if(Data.Length >= 9)
					{
						if(m_Root != null)
						{
							if(m_Root.m_ExchangePointMgr != null)
							{
								m_Root.m_ExchangePointMgr.UpdatePlayerPoint(NetUtil.ReadInt(new byte[] { 0, Data[6], Data[7], Data[8]}, 0), false);
							}
						}

						Lobby.BasicInfo.Rank = (short)1; //让客房通知说升级

						m_ExchangePoint =  NetUtil.ReadInt(new byte[] { 0, Data[3], Data[4], Data[5]}, 0);
						m_ExchangeType = 1; //first = 0; success = 1; reload = 2

						// With m_UseStorePoint on, the two card types skip the message and open
						// the first-buy box directly. Every other path shows the message and
						// reports the purchase.
						if(RentetiaUtility.m_UseStorePoint && (m_StroeType == StoreValueType.RentetiaGameCard || m_StroeType == StoreValueType.YoeCard))
						{
							OnClickFirstBuySuccess();
						}
						else
						{
							UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102111), OnClickStoreSuccess);

                            float tmpPrice = m_ExchangePoint*0.3f;
                            RentetiaAppsFlyerConter.Instance.sendThePurchaseHasBeenAccountedFor(tmpPrice.ToString(), "TWD", tmpPrice.ToString());
						}

						for(int i = 0; i < 6; i++)
						{
							Utility.TeachMgr.closeTeach(i, false);
						}
						Utility.TeachMgr.TeachOn(string.Empty);
						
						m_Root.SetFirstBuyUI(false);
					}
				}
				break;
			};

			delReceiptFile();
			return true;
		}

		public bool RcvStoreInfo(ref byte[] data)
		{
			// Byte 2 is read as the account type. Only GASH is handled; other types are ignored
			// and still return true.
			MainService.AccountType accountType = (MainService.AccountType)data[2];
			switch(accountType)
			{
				case MainService.AccountType.GASH:
				{
					XMain.instance.DestroyLoading();

					// Bytes 3 and 4 give the length passed to safeGetUTF16String for the member id
					// that starts at byte 5.
					var idCount = NetUtil.ToInt(data[3], data[4]);

					var memberId = Public.TextTool.safeGetUTF16String(data, 5, idCount);

					OpenGashMemberStoreValuePage(memberId);
				}
				break;
				default:
				break;
			}

			return true;
		}
		
		void OpenGashMemberStoreValuePage(String memberId)
		{
			m_StroeType = StoreValueType.GASHMember;

			var hostUrl = GetGashAPPStorePageHost();
			var playerName = Lobby.BasicInfo.playerName;
			
			// The host is one of three random choices, with the player name and the member id from
			// the reply added as query values.
			Application.OpenURL(hostUrl + "gash.html?nick=" + playerName +"&userid=" + memberId);
			
			m_Root.onClickBack();
		}

		/// <summary>
		/// Clearing the banner texture makes the next HandleClickGashCard reload it through
		/// CheckWebService. ClosePage's return value replaces the option page field.
		/// </summary>
		public void closeGASHUI()
		{
			if(GASHAPI.Instance != null)
			{
				if(GASHAPI.Instance.m_EventSystem != null)
				{
					GASHAPI.Instance.m_EventSystem.SetActive(false);
				}
			}

			m_UIGASH.SetActive(false);
			m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_PswInput.text = string.Empty;
			m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_BannerImg.texture = null;
			m_StoreOptionPage = m_Root.ClosePage<StoreOptionPage>(m_StoreOptionPage);
			MsgBox.Instance.gameObject.SetActive(false);
		}
	}
}

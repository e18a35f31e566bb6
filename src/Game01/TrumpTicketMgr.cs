/*
 * Opens the ticket wheel page and turns each server reply into a 20-slot wheel layout.
 * OnClickTrumpTicketBtn creates the TrumpTicketPage once and links it back to this manager.
 * RcvTrumpTicketData later calls that page's InitPackage, so the page must already exist. A reply
 * sets cardAmount and PrizeKind, and the slot that holds the prize card is passed on with the card
 * indices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game01
{
	public class TrumpTicketMgr : MonoBehaviour
	{
		public int cardAmount;
		public int PrizeKind;
		public int PrizeNumber;

		public GameObject trumpTicketPrefab;
		public Game01 root;
		public TrumpTicketPage trumpTicketPage;
		
		public List<string> map = new List<string>();
		
		/// <summary>
		/// Slot (0 to 19) in ServerData that holds the prize. Every reply sets it, either from a
		/// matching draw or from the forced slot below.
		/// </summary>
		int finalPrizes = 0;

		public void OnClickTrumpTicketBtn()
		{
			cardAmount = Lobby.ItemPanel.getItemNumber(50021);
			if(this.trumpTicketPage == null)
			{
				this.trumpTicketPage = (TrumpTicketPage)root.OpenPage(trumpTicketPrefab, "TrumpTicketPage", root.transform);
				trumpTicketPage.trumpTicketMgr = this;
				trumpTicketPage.SetExchangeBtnInit();
			}

			if(XMain.instance.lobby != null)
			{
				if(XMain.instance.lobby.CheckFromRedEnvelopeCodePageOpen() == true)
				{
					XMain.instance.lobby.SetRedEnvelopeCodePageOpenState(false);
				}
			}
		}

		public bool RcvTrumpTicketData(ref byte[] Data)
		{
			ByteArray bytes = new ByteArray(Data);
			// The first two bytes are skipped, and the count and the prize kind follow as two
			// readInt(2) values.
			bytes.position = 2;
			this.cardAmount = bytes.readInt(2);
			this.PrizeKind = bytes.readInt(2);
			string prizeCode = string.Empty;
			if(Lobby.ItemInfo.getItemInfo(this.PrizeKind) != null)
            {
				prizeCode = Lobby.ItemInfo.getItemInfo(this.PrizeKind).code;
			}
			else
            {
				prizeCode = string.Empty;
            }

			map = Lobby.ItemInfo.GetGameCards();
			
			List<string> mapRandom = new List<string>(map);
			
			string card;
			int[] ServerData = new int[20];
			
			int missCount = 0;
			// Each drawn card is removed from the copy, so the 20 slots get distinct cards and the
			// card list needs at least 20 entries. Each slot stores the card's index in map.
			for(int i = 0; i < ServerData.Length; i++)
            {
				card = mapRandom[RandomInt(mapRandom.Count)];
				mapRandom.Remove(card);

				if(card.Equals(prizeCode))
                {
					finalPrizes = i;
                }
				else
                {
					missCount += 1;
                }
				
				ServerData[i] = map.IndexOf(card);
				
			}

			// No draw matched the prize, so a random slot is overwritten with it. For example,
			// Lucky 7 puts the prize's map index into ServerData[7], and the code is appended to
			// map first if it is absent.
			if(missCount == 20)
            {
				int Lucky = RandomInt(20);
				finalPrizes = Lucky;

				if(!map.Contains(prizeCode))
                {
					map.Add(prizeCode);
                }
					
				ServerData[Lucky] = map.IndexOf(prizeCode); 
			}
			trumpTicketPage.InitPackage(finalPrizes, ServerData);
			return true;
		}

		public int RandomInt(int val)
		{
			return Random.Range(0, val);
		}
	}
}

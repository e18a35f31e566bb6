/*
 * Builds a picker of 13 card buttons under a new widget group. When a button is clicked, the large
 * card displayer flips to that card, the rate table sprite changes to the matching page, and the
 * clicked button is highlighted. The field a is a loop counter shared by Start and
 * onSelectHoverOver.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game35 {
	public class CScene2 : MonoBehaviour {

		public CBaseWidget rateTable;
		int a;

		public CRateCardDisplayer upCardDisplayer;

		private List<CSelectedCard> arySelectableCard;
		private UIWidget m_selectedCardGroup;
		void Start()
		{
			upCardDisplayer = transform.Find ("RateCardDisplayer").gameObject.GetComponent<CRateCardDisplayer> ();
			rateTable = transform.Find ("rateTable").gameObject.GetComponent<CBaseWidget>();

			m_selectedCardGroup = NGUITools.AddWidget<UIWidget> (gameObject , int.MaxValue);
			m_selectedCardGroup.name = "SelectedCardGroup";
			m_selectedCardGroup.depth = 13;
			m_selectedCardGroup.transform.localPosition = new Vector2 (-610 , 62 + 200);

			arySelectableCard = new List<CSelectedCard>(13);

			for (a = 0; a < 13; a ++) {
				GameObject go = NGUITools.AddChild(m_selectedCardGroup.gameObject , CRes._Res.m_preSelectCard);
				go.name = "SelectedCard_" + a;
				CSelectedCard card = go.GetComponent<CSelectedCard>();
				card.id = a;
				UIEventListener.Get( go.gameObject ).onClick = onSelectCardClick;
				arySelectableCard.Add(card);

				// Even positions show face a and odd positions show face a + 14, so button 3 shows
				// sprite poker_18.
				if (a == 14) { // 背面
					card.initSelectedCard (28, 28);
				} else if (a % 2 == 0) { // 梅
					card.initSelectedCard (a, a);
				} else { // 黑
					card.initSelectedCard (a + 14, a + 14);
				}
			}

			// The first ten buttons form two rows of five, 99 apart starting at x 490, at y 224
			// and 342. The last three sit in one row at y 104, starting at x 590.
			for (a = 0 ; a < 10 ; a ++) {
				arySelectableCard[a].m_base.x = (a%5) * 99 + 490;
				arySelectableCard[a].m_base.y = (a / 5) * 118 + 224;
			}
			for(a = 0 ; a < 3 ; a ++){
				arySelectableCard[ 10 + a].m_base.x = 590 + (a%5) * 99;
				arySelectableCard[ 10 + a].m_base.y = 104;
			}
		}
		public void onSelectCardClick(GameObject obj) {
			CSelectedCard card = obj.GetComponent<CSelectedCard> ();

			int id = card.id;
			SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.BTN_PAY_TABLE) , false , SoundPlayer.FadeType.None , SoundPlayer.SoundType.Sound); 


			// Both the flip target and the table page come from the button id: id 12 flips to face
			// 12 and loads table sprite "rateTabe_13".
			upCardDisplayer.flipReveil(id);
			rateTable.setSprite ("rateTabe_" + ((id % 13) + 1).ToString("00"));

			onSelectHoverOver (obj, true);
		}

		public void onSelectHoverOver(GameObject obj , bool bOver) {

			// Every button is first dimmed to half alpha and normal scale, so only the clicked one
			// ends at full alpha and 5% larger.
			for (a = 0; a < arySelectableCard.Count; a++) {
				arySelectableCard [a].displayer._alpha = 0.5f;
				arySelectableCard [a].displayer.transform.localScale = Vector3.one;
			}

			if (bOver) {
				CSelectedCard card = obj.GetComponent<CSelectedCard>();
				card.displayer._alpha = 1.0f;
				card.displayer.transform.localScale = new Vector3(1.05f , 1.05f , 1.05f);
			}
		}
	}
}

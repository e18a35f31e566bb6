/*
 * Plays the dealer's animations from animators, indexed by AnimType, and tracks in flipCardAnim
 * which flip animation comes next. Deal, third-card deals and card collection first go through
 * checkWink. If a wink is running, the action is queued and onWinkFinished runs it once the wink
 * count reaches zero; otherwise it runs at once. reset reinitialises every animator and both
 * hands, and shows the opening dealer object only on first entry.
 */
using UnityEngine;

namespace Game43 {
	public class Dealer : MonoBehaviour {

		/// <summary>
		/// The values index animators, so the array must be ordered the same way.
		/// </summary>
		public enum AnimType
		{
			Deal,
			Wink,
			FlipPlayer,
			FlipBanker,
			DealThirdCardPlayer,
			DealThirdCardBanker,
			FlipThirdCardPlayer,
			FlipThirdCardBanker,
			CollectCards
		}

		private bool m_bFirstEnterGameScene = true;

		public CardsInfo banker;

		public CardsInfo player;

		public AddCardInfo addCardInfo;

		public UISpriteAnimatorExtend[] animators;

		public int winkCount;

		private int winkTimes;

		public GameObject m_goInitDealer = null;
		public bool m_bShowDealer = false;

		public delegate void voidWinkFinished();
		private voidWinkFinished m_WinkFinished = null;

		private UISpriteAnimatorExtend flipCardAnim;

		void Start()
		{
			m_bFirstEnterGameScene = true;
		}

		public void init()
		{
			banker.init();
			player.init();
		}

		public void reset()
		{
			for (int i = animators.Length, j = 0; j < i; j++)
			{
				animators[j].init();
			}

			// Before the first deal, the opening dealer object follows m_bShowDealer; afterwards
			// the Deal animator's first animation object is shown with sprite "dealer_e_01".
			if (m_bFirstEnterGameScene)
			{
				if (m_bShowDealer)
				{
					m_goInitDealer.SetActive(true);
				}
				else
				{
					m_goInitDealer.SetActive(false);
				}
			}
			else
			{
				m_goInitDealer.SetActive(false);
				animators[0].animations[0].gameObject.SetActive(true);
				UISprite temp = animators[0].animations[0].GetComponent<UISprite>();
				if (temp != null)
				{
					temp.spriteName = "dealer_e_01";
				}
			}

			winkCount = 0;
			winkTimes = 0;
			m_WinkFinished = null;

			banker.reset();
			player.reset();
		}

		#region Common
		public void deal()
		{
			if (checkWink(playDeal))
			{
				return;
			}
			playDeal();
		}

		/// <summary>
		/// 发牌动作
		/// </summary>
		public void playDeal()
		{
			// Cleared before reset so that this reset and every later one take the non-first-entry
			// branch.
			m_bFirstEnterGameScene = false;

			reset();
			animators[(int)AnimType.Deal].Play();
			// After a deal, the first flip targets the player's cards.
			this.flipCardAnim = animators[(int)AnimType.FlipPlayer];
		}

		/// <summary>
		/// 翻牌动作
		/// </summary>
		public void flip()
		{
			// Plays the current flip, then moves from player to banker, so two calls flip player
			// then banker; a third-card flip stays current and adds the "card_b" sound.
			flipCardAnim.Play();

			if (flipCardAnim == animators[(int)AnimType.FlipPlayer])
			{
				flipCardAnim = animators[(int)AnimType.FlipBanker];
			}

			if( flipCardAnim == animators[(int)AnimType.FlipThirdCardPlayer]  ||
				flipCardAnim == animators[(int)AnimType.FlipThirdCardBanker] ){
				GameCenter.instance.playOnceSound("card_b");
			}
		}
			
		#endregion

		#region 不要牌

		/// <summary>
		/// 第一张牌检测
		/// </summary>
		public void checkFlipFirstCard(bool isPlayer)
		{
			// Once both of a side's first two cards are open, plays voice 20 for the player or 30
			// for the banker; the player case also advances flipCardAnim to banker.
			if (isPlayer)
			{
				if (player.Cards[0].open && player.Cards[1].open)
				{
					if (flipCardAnim == animators[(int)AnimType.FlipPlayer])
					{
						flipCardAnim = animators[(int)AnimType.FlipBanker];
					}
					GameCenter.instance.voices.Play(20);
				}
			}else{
				if (banker.Cards[0].open && banker.Cards[1].open)
				{
					GameCenter.instance.voices.Play(30);
				}
			}
		}
			
		/// <summary>
		/// 直接翻牌
		/// </summary>
		/// <param name="index"></param>
		public void directFlip(int index)
		{
			// Opens card index on whichever side flipCardAnim targets; does nothing during
			// third-card flips.
			if (flipCardAnim == animators[(int)AnimType.FlipPlayer])
			{
				GameCenter.instance.animOpenPlayerCard.Play(index);
			}
			else if (flipCardAnim == animators[(int)AnimType.FlipBanker])
			{
				GameCenter.instance.animOpenBankerCard.Play(index);
			}
		}
		#endregion

		#region 需要第三张牌
		/// <summary>
		/// 直接翻牌，第三张牌的翻牌动作
		/// </summary>
		public void directFlipThirdCard()
		{
			if( flipCardAnim == animators[(int)AnimType.FlipThirdCardPlayer]){
				flipCardAnim.Play();
			}else if( flipCardAnim == animators[(int)AnimType.FlipThirdCardBanker]){
				flipCardAnim.Play();
			}
		}

		/// <summary>
		/// 添加第三张牌动作到闲家 牌
		/// </summary>
		public void addThirdCardPlayer()
		{
			if (checkWink(playAddThirdCardPlayer))
			{
				return;
			}
			playAddThirdCardPlayer();
		}

		/// <summary>
		/// 添加第三张牌动作到闲家 牌
		/// </summary>
		public void playAddThirdCardPlayer()
		{
			// Closing the card reapplies its result and shows the logo before the deal animation.
			player.Cards[2].open = false;
			this.hideAllAnims();
			flipCardAnim = animators[(int)AnimType.FlipThirdCardPlayer];
			animators[(int)AnimType.DealThirdCardPlayer].Play();
		}

		/// <summary>
		/// 添加第三张牌动作到 庄家 牌
		/// </summary>
		public void addThirdCardBanker()
		{
			if (checkWink(playAddThirdCardBanker))
			{
				return;
			}
			playAddThirdCardBanker();
		}

		/// <summary>
		/// 添加第三张牌动作到 庄家 牌
		/// </summary>
		public void playAddThirdCardBanker()
		{
			banker.Cards[2].open = false;
			this.hideAllAnims();
			flipCardAnim = animators[(int)AnimType.FlipThirdCardBanker];
			animators[(int)AnimType.DealThirdCardBanker].Play();
		}
		#endregion

		#region 补牌前的准备

		public void hidePlayerCard()
		{
			player.Cards[0].Hide();
			player.Cards[1].Hide();
		}

		public void hideBankerCard()
		{
			banker.Cards[0].Hide();
			banker.Cards[1].Hide();
		}

		public void hidePlayerThirdCard()
		{
			player.Cards[2].Hide();
		}

		public void hideBankerThirdCard()
		{
			banker.Cards[2].Hide();
		}

		#endregion

		#region Wink

		private bool checkWink(voidWinkFinished winkFinished)
		{
			// A newer request replaces any queued one. While winks run, the count is cut to 1 so
			// the current wink is the last; for example, winkTimes 3 becomes 1, and that wink's
			// finish runs the queued action.
			m_WinkFinished = null;
			if (winkTimes > 0)
			{
				winkTimes = 1;
				m_WinkFinished = winkFinished;
				return true;
			}
			return false;
		}

		public void onWinkFinished()
		{
			// Each finished wink counts down; while some remain the wink plays again, and at zero
			// the queued action runs once.
			winkTimes--;
			if (winkTimes > 0)
			{
				wink(0);
			}
			else if (m_WinkFinished != null)
			{
				m_WinkFinished.Invoke();
				m_WinkFinished = null;
			}
		}

		public void wink(int a_times)
		{
			// A value of 0 replays the wink without changing the count, as onWinkFinished does.
			if (a_times > 0)
			{
				winkTimes = a_times;
			}
			animators[(int)AnimType.Wink].Play();
		}
		#endregion

		public void collectCard()
		{
			if (checkWink(playCollectCard))
			{
				return;
			}
			playCollectCard();
		}

		public void playCollectCard(){
			this.hideAllAnims();
			animators[(int)AnimType.CollectCards].Play();
			GameCenter.instance.playOnceSound("card_b");
		}

		public void hideAllAnims(){
			for ( int i = 0; i < this.transform.childCount; ++i ){
				this.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

	}
}

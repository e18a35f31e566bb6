/*
 * Shows and hides the game's status sprites by changing their alpha. show raises the sprites for
 * one result or betting-phase message, and hideAll lowers every sprite and stops the blinking.
 * While playFlick is active, Update blinks the determine sprite. show never lowers anything, so
 * callers clear earlier messages with hideAll first.
 */
using UnityEngine;

namespace Game27
{
	public class Message : MonoBehaviour
	{
		public UISprite m_sprPleaseBet;
		public UISprite m_sprDetermine;
		public UISprite m_sprWaitNextGame;
		public UISprite m_sprWaitNewGame;
		public UISprite m_sprWaitResult;
		public UISprite m_sprTakeAllBig;
		public UISprite m_sprTakeAllSmall;
		public UISprite m_sprConfirm;
        public UISprite m_sprResultPoint1_1;
        public UISprite m_sprResultPoint2_1;
        public UISprite m_sprResultPoint2_2;
        public UISprite m_sprResultPoint;
        public UISprite m_sprResultSum;
		public UISprite m_sprResultLeopard;
		private int m_nTime = 0;
		private bool m_bFlick = false;
		
		void Update()
		{
			if( m_bFlick == false ) return;
			
			++m_nTime;
			
			// Every 8 frames the determine sprite swaps between the "w2" and "w5" images.
			if( m_nTime == 8 )
			{
				m_sprDetermine.spriteName = m_sprDetermine.spriteName.Equals("w2") ? "w5" : "w2";
				m_nTime = 0;
			}
		}
		
		public void playFlick()
        {
			// Returning while a flick is running keeps a repeated call from restarting it at "w2"
			// and resetting the frame count.
			if( m_bFlick == true ) return;
			
            m_sprDetermine.spriteName = "w2";
			m_bFlick = true;
			m_nTime = 0;
		}
		
		public void stopFlick()
        {
			m_bFlick = false;
			m_nTime = 0;
		}
		
		public void show( int type, int value )
		{
            if (type == 1) // 開牌結果訊息
			{
				// A value of 18 shows only the leopard sprite, with no sum or big/small message.
				if( value == 18 )
				{
					m_sprResultLeopard.alpha = 1;
					return;
				}

				m_sprResultPoint.alpha = 1;
                m_sprResultSum.alpha = 1;

                // A value of 11 or more counts as big; anything below 11 counts as small.
                if( value >= 11 ) m_sprResultSum.spriteName = "Msg_big";
                else m_sprResultSum.spriteName = "Msg_small";
				
				// Values below 10 use one digit sprite. Others use a tens sprite and a ones
				// sprite: 14 gives "Msg_1" and "Msg_4", while 10 gives "Msg_1" and "Msg_10" for
				// the zero.
				if( value < 10 )
                {
                    m_sprResultPoint1_1.alpha = 1;
                    m_sprResultPoint1_1.spriteName = "Msg_" + value;
				}
                else
				{
                    m_sprResultPoint2_1.alpha = 1;
                    m_sprResultPoint2_2.alpha = 1;
                    m_sprResultPoint2_1.spriteName = "Msg_" + (value/10);
					
					// 剛好為0點
					if( value % 10 == 0 ) m_sprResultPoint2_2.spriteName = "Msg_" + 10;
					else m_sprResultPoint2_2.spriteName = "Msg_" + (value%10);
				}
				return;
			}
			
            if (type == 2) // 下注面板訊息
			{
				// Only values 1 and 2 hide each other; values 3 to 8 just raise their own sprite.
				if( value == 1 ) // 請下注
				{
					m_sprPleaseBet.alpha = 1;
					m_sprDetermine.alpha = 0;
				}
				
				if( value == 2 ) // 定局
				{
					m_sprPleaseBet.alpha = 0;
					m_sprDetermine.alpha = 1;
					playFlick();
				}

				if( value == 3 ) // 等待下一局開始
				{
					m_sprWaitNextGame.alpha = 1;
				}
				
				if( value == 4 ) // 等待新局開牌中
				{
					m_sprWaitNewGame.alpha = 1;
				}
				
				if( value == 5 ) // 等待開牌結果
				{
					m_sprWaitResult.alpha = 1;
				}
				
				if( value == 6 ) // 全押大
				{
					m_sprTakeAllBig.alpha = 1;
				}
				
				if( value == 7 ) // 全押小
				{
					m_sprTakeAllSmall.alpha = 1;
				}
				
				if( value == 8 ) // 請確認下注
				{
					m_sprConfirm.alpha = 1;
				}
			}
		}
		
		public void hideAll()
        {
			// Clearing the flick flag here lets the next playFlick restart the blink, which it
			// skips while the flag is still set.
			stopFlick();
			
			m_sprPleaseBet.alpha = 0;
			m_sprDetermine.alpha = 0;
			m_sprWaitNextGame.alpha = 0;
			m_sprWaitNewGame.alpha = 0;
			m_sprWaitResult.alpha = 0;
			m_sprTakeAllBig.alpha = 0;
            m_sprTakeAllSmall.alpha = 0;
            m_sprResultSum.alpha = 0;
			m_sprConfirm.alpha = 0;

            m_sprResultPoint.alpha = 0;
            m_sprResultPoint1_1.alpha = 0;
            m_sprResultPoint2_1.alpha = 0;
            m_sprResultPoint2_2.alpha = 0;
			m_sprResultLeopard.alpha = 0;
        }
	}
}

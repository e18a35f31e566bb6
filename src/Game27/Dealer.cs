/*
 * Drives the dealer's dice round as a state machine. setResult stores the three dice values and
 * sets eReady, and Update then starts the bell animation. Each later step is advanced by
 * onFinished, the SpriteAnimation finish callback: bell, hand start, stick, dice jump, and finally
 * the stored dice sprites are shown. After 50 frames in eShowResult, Update reaches eEnd, calls
 * Game27Main.playSiOver once and returns to eIdle. reset stops every animation and hides the
 * dealer at any point.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game27
{
	public class Dealer : MonoBehaviour 
	{
		public enum eState
		{
			eIdle,
			eReady,
			eBell,
			eStart,
			eStick,
			eJump,
			eShowResult,
			eEnd,
		};
		/// <summary>
		/// Only eReady, eStick, eShowResult and eEnd do work in Update. The other states wait for
		/// onFinished.
		/// </summary>
		public eState m_eState = eState.eIdle;

		public Game27Main m_Mother;
		public GameObject m_goDealer;
		public UISprite m_sprHandRIdle;
		public UISprite m_sprHandLIdle;
		public UISprite[] m_sprSi;
		public SpriteAnimation m_sprAHandRBell;
		public SpriteAnimation m_sprAHandStart;
		public SpriteAnimation m_sprAHandLStick;
		public SpriteAnimation m_sprAStick;
		public SpriteAnimation m_sprASiJump;
		/// <summary>
		/// Frame counter shared by eStick and eShowResult. It must be 0 when eStick begins so the
		/// stick animation starts on the first frame. reset and the end of eShowResult both set it
		/// to 0.
		/// </summary>
		private int m_nTime;
		private int[] m_nResults = new int[3];
		public void init(Game27Main mother)
		{
			m_Mother = mother;
			// m_sprAStick gets no finish callback, so the stick step ends when m_sprAHandLStick
			// finishes.
			m_sprAHandRBell.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
			m_sprAHandStart.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
			m_sprAHandLStick.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
			m_sprASiJump.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
			m_sprAHandRBell.stop();
			m_sprAHandStart.stop();
			m_sprAHandLStick.stop();
			m_sprASiJump.stop();
			hide();
		}
		private void Update()
		{
			switch(m_eState)
			{
			case eState.eIdle:
				break;
			case eState.eReady:
				m_sprHandRIdle.alpha = 0f;
				m_sprAHandRBell.play();
				m_Mother.m_Root.playSound("bell2");
				m_eState = eState.eBell;
				break;
			case eState.eBell:
				break;
			case eState.eStart:
				break;
			case eState.eStick:
				m_nTime ++;
				if(m_nTime == 1)
				{
					m_sprAStick.play();
				}
				break;
			case eState.eJump:
				break;
			case eState.eShowResult:
				m_nTime ++;
				if(m_nTime == 50)
				{
					m_nTime = 0;
					m_eState = eState.eEnd;
				}
				break;
			case eState.eEnd:
				m_Mother.playSiOver();
				m_eState = eState.eIdle;
				break;
			}
		}
		public void show()
		{
			m_goDealer.SetActive(true);
		}
		public void hide()
		{
			m_goDealer.SetActive(false);
		}
		public void setResult(int si1,int si2,int si3)
		{
			m_nResults[0] = si1;
			m_nResults[1] = si2;
			m_nResults[2] = si3;
			// Storing eReady starts the sequence from the bell on the next Update.
			m_eState = eState.eReady;
		}
		public void setSiSprite(int si1,int si2,int si3)
		{
			m_sprSi[0].spriteName = getSiSpriteName(si1);
			m_sprSi[1].spriteName = getSiSpriteName(si2);
			m_sprSi[2].spriteName = getSiSpriteName(si3);
		}
		public void reset()
		{
			m_eState = eState.eIdle;
			m_sprHandRIdle.alpha = 1f;
			m_sprHandLIdle.alpha = 1f;
			m_sprAHandRBell.stop();
			m_sprAHandStart.stop();
			m_sprASiJump.stop();
			m_sprAHandLStick.stop();
			hide();
			m_nTime = 0;
		}
		/// <summary>
		/// Builds "dice_", then a random variant 1 to 3, then the value, then one of four random
		/// two-digit suffixes, with "_" between the parts. Random.Range with int bounds excludes
		/// the upper bound. Example: value 4 with draws 2 and 2 gives "dice_3_4_56". A value
		/// outside 1 to 6 gets only the variant part.
		/// </summary>
		private string getSiSpriteName(int value)
		{
			string spriteName = "dice_";
			int ran = UnityEngine.Random.Range(0,3);
			if(ran == 0)
			{
				spriteName += "1_";
			}
			else if(ran == 1)
			{
				spriteName += "2_";
			}
			else
			{
				spriteName += "3_";
			}

			ran = Random.Range(0,4);
			if(value == 1)
			{
				spriteName += "1_";
				if(ran == 0)
				{
					spriteName += "23";
				}
				else if(ran == 1)
				{
					spriteName += "35";
				}
				else if(ran == 2)
				{
					spriteName += "42";
				}
				else
				{
					spriteName += "54";
				}
			}
			if(value == 2)
			{
				spriteName += "2_";
				if(ran == 0)
				{
					spriteName += "14";
				}
				else if(ran == 1)
				{
					spriteName += "31";
				}
				else if(ran == 2)
				{
					spriteName += "46";
				}
				else
				{
					spriteName += "63";
				}
			}
			if(value == 3)
			{
				spriteName += "3_";
				if(ran == 0)
				{
					spriteName += "12";
				}
				else if(ran == 1)
				{
					spriteName += "26";
				}
				else if(ran == 2)
				{
					spriteName += "51";
				}
				else
				{
					spriteName += "65";
				}
			}
			if(value == 4)
			{
				spriteName += "4_";
				if(ran == 0)
				{
					spriteName += "15";
				}
				else if(ran == 1)
				{
					spriteName += "21";
				}
				else if(ran == 2)
				{
					spriteName += "56";
				}
				else
				{
					spriteName += "62";
				}
			}
			if(value == 5)
			{
				spriteName += "5_";
				if(ran == 0)
				{
					spriteName += "13";
				}
				else if(ran == 1)
				{
					spriteName += "36";
				}
				else if(ran == 2)
				{
					spriteName += "41";
				}
				else
				{
					spriteName += "64";
				}
			}
			if(value == 6)
			{
				spriteName += "6_";
				if(ran == 0)
				{
					spriteName += "24";
				}
				else if(ran == 1)
				{
					spriteName += "32";
				}
				else if(ran == 2)
				{
					spriteName += "45";
				}
				else
				{
					spriteName += "53";
				}
			}

			return spriteName;
		}
		private void onFinished()
		{
			switch(m_eState)
			{
				case eState.eBell:
					m_sprHandLIdle.alpha = 0f;
					m_sprAHandRBell.stop();
					m_sprAHandStart.play();
					m_eState = eState.eStart;
				break;
				case eState.eStart:
					m_sprHandRIdle.alpha = 1f;
					m_sprAHandStart.stop();
					m_sprAHandLStick.play();
					m_eState = eState.eStick;
				break;
				case eState.eStick:
					m_sprHandLIdle.alpha = 1f;
					m_sprSi[0].alpha = 0f;
					m_sprSi[1].alpha = 0f;
					m_sprSi[2].alpha = 0f;
					m_nTime = 0;
					m_sprAHandLStick.stop();
					m_sprASiJump.play();
					m_Mother.m_Root.playSound("dice3");
					m_eState = eState.eJump;
				break;
				case eState.eJump:
					m_sprASiJump.stop();
					m_sprSi[0].alpha = 1f;
					m_sprSi[1].alpha = 1f;
					m_sprSi[2].alpha = 1f;
					// The dice sprites are chosen here, after the jump, with fresh random variants
					// each round.
					this.setSiSprite(m_nResults[0],m_nResults[1],m_nResults[2]);
					m_eState = eState.eShowResult;
				break;
			}
		}
	}
}

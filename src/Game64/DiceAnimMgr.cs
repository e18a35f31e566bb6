/*
 * Drives a dice animator through shake and open triggers and lays out four dice for a result.
 * PlayShake and PlayOpen clear an end flag and fire a trigger. onShakeEnd, onOpenEnd or Stop set
 * the flags again, so callers poll IsShakeEnd and IsOpenEnd to know when to continue.
 * SetDiceResult colours each die red or white and places the dice using one of six random offset
 * sets.
 */
using UnityEngine;

namespace Game64
{
	public class DiceAnimMgr : MonoBehaviour 
	{
		public Animator m_DiceAnim;
		public UnityEngine.Transform[] m_transDices;
		public UISprite[] m_sprDices;

		private int i = 0;
		/// <summary>
		/// Six layouts of four local offsets; entry i of a row is the position of die i in
		/// m_transDices.
		/// </summary>
		private Vector2[][] m_ranPos = 
		{
			new Vector2[]{ new Vector2(40, 33), new Vector2(22, 0), new Vector2(-35, -8), new Vector2(-18, 40) },
			new Vector2[]{ new Vector2(40, 0), new Vector2(-20, -20), new Vector2(18, 32), new Vector2(-35, 35) },
			new Vector2[]{ new Vector2(36, 36), new Vector2(50, 0), new Vector2(-5, 0), new Vector2(-18, 40) },
			new Vector2[]{ new Vector2(-20, -24), new Vector2(20, 2), new Vector2(-50, 10), new Vector2(-14, 36) },
			new Vector2[]{ new Vector2(40, 2), new Vector2(-8, 0), new Vector2(-45, 30), new Vector2(33, 40) } ,
			new Vector2[]{ new Vector2(-46, 0), new Vector2(-22, 32), new Vector2(25, 30), new Vector2(0, -10) }
		};

		private bool m_bPlayShakeEnd = false;
		private bool m_bPlayOpenEnd = false;
		private string m_sShakeTrigger = "shake";
		private string m_sOpenTrigger = "open";

		public void Stop()
		{
			m_bPlayShakeEnd = true;
			m_bPlayOpenEnd = true;

			// Stop zeroes the sprite transforms, while SetDiceResult positions m_transDices.
			for(i=0;i<m_sprDices.Length;i++)
				m_sprDices[i].transform.localPosition = Vector2.zero;
		}

		public bool IsShakeEnd()
		{
			return m_bPlayShakeEnd;
		}

		public void PlayShake()
		{
			m_bPlayShakeEnd = false;
			m_DiceAnim.SetTrigger(m_sShakeTrigger);
		}

		public void onShakeEnd()
		{
			m_bPlayShakeEnd = true;
		}

		public bool IsOpenEnd()
		{
			return m_bPlayOpenEnd;
		}

		public void PlayOpen()
		{
			m_bPlayOpenEnd = false;
			m_DiceAnim.SetTrigger(m_sOpenTrigger);
		}

		public void onOpenEnd()
		{
			m_bPlayOpenEnd = true;
		}

		public void SetDiceResult(int result)
		{
			// Results map to colour mixes: 0 is two red and two white, 1 is four red, 2 is four
			// white, 3 is three red and one white, 4 is three white and one red. Any other value
			// keeps the previous colours but the dice are still repositioned.
			if(result == 4)
			{
				m_sprDices[0].spriteName = GetSpriteName(1);
				m_sprDices[1].spriteName = GetSpriteName(1);
				m_sprDices[2].spriteName = GetSpriteName(1);
				m_sprDices[3].spriteName = GetSpriteName(0);
			}
			else if(result == 3)
			{
				m_sprDices[0].spriteName = GetSpriteName(0);
				m_sprDices[1].spriteName = GetSpriteName(0);
				m_sprDices[2].spriteName = GetSpriteName(0);
				m_sprDices[3].spriteName = GetSpriteName(1);
			}
			else if(result == 2)
			{
				m_sprDices[0].spriteName = GetSpriteName(1);
				m_sprDices[1].spriteName = GetSpriteName(1);
				m_sprDices[2].spriteName = GetSpriteName(1);
				m_sprDices[3].spriteName = GetSpriteName(1);
			}
			else if(result == 1)
			{
				m_sprDices[0].spriteName = GetSpriteName(0);
				m_sprDices[1].spriteName = GetSpriteName(0);
				m_sprDices[2].spriteName = GetSpriteName(0);
				m_sprDices[3].spriteName = GetSpriteName(0);
			}
			else if(result == 0)
			{
				m_sprDices[0].spriteName = GetSpriteName(0);
				m_sprDices[1].spriteName = GetSpriteName(0);
				m_sprDices[2].spriteName = GetSpriteName(1);
				m_sprDices[3].spriteName = GetSpriteName(1);
			}

			UnityEngine.Vector2 vecTemp;

			// Integer Random.Range excludes its upper bound, so ranIndex is 0 to 5 and every row
			// can be chosen.
			int ranIndex = UnityEngine.Random.Range(0, m_ranPos.Length);
			// The loop runs over m_sprDices, so each m_ranPos row and m_transDices need at least
			// that many entries.
			for(i=0;i<m_sprDices.Length;i++)
			{
				{
					vecTemp.x = m_ranPos[ranIndex][i].x;
					vecTemp.y = m_ranPos[ranIndex][i].y;
					m_transDices[i].localPosition = vecTemp;
				}
			}
		}

		private string GetSpriteName(int type)
		{
			if(type == 0)
				return "Buttons_Red";
			else if(type == 1)
				return "Buttons_White";

			return string.Empty;
		}
	}
}

/*
 * Cycles three logo sprites in random patterns. Each cycle picks one of three orders and whether
 * to blink, runs 60 frames, then picks again. Orders 0 and 1 show one logo at a time for 20 frames
 * each, forward or backward, either steady or toggling every 5 frames. Order 2 toggles all three
 * together and ignores the blink choice.
 */
using UnityEngine;


namespace Game13
{
	public class Logo : MonoBehaviour
	{
		/// <summary>
		/// Pattern 0 to 2 chosen by next; m_nTime counts frames within it, and m_nFlush 1 means
		/// blink.
		/// </summary>
		int m_nState = 0;
		int m_nTime = 0;
		int m_nFlush = 0;
		UISprite[] m_sprLogos = new UISprite[3];

		// Use this for initialization
		void Awake ()
		{
			Transform trans = transform;
			for(int i = 0; i < m_sprLogos.Length; ++i)
			{
				// Expects children Logo0, Logo1 and Logo2, each with a UISprite.
				m_sprLogos[i] = trans.Find(string.Format("Logo{0}", i)).gameObject.GetComponent<UISprite>();
			}

			next();
		}

		void next()
		{
			m_sprLogos[0].alpha = 0f;
			m_sprLogos[1].alpha = 0f;
			m_sprLogos[2].alpha = 0f;

			m_nTime = 0;
			// Range with int arguments excludes the upper bound, so the state is 0, 1 or 2 and
			// flush is 0 or 1.
			m_nState = UnityEngine.Random.Range(0, 3);
			m_nFlush = UnityEngine.Random.Range(0, 2);
		}
		

		void Update ()
		{
			switch(m_nState)
			{
			case 0:
				if(m_nTime < 20)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[0].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						// Toggles on frames divisible by 5. The first cycle starts at 0, so the
						// logo goes on at 0, off at 5, on at 10 and off at 15; later cycles start
						// at 1, giving on at 5, off at 10 and on at 15.
						if(m_sprLogos[0].alpha == 0f)
						{
							m_sprLogos[0].alpha = 1f;
						}
						else
						{
							m_sprLogos[0].alpha = 0f;
						}
					}
					m_sprLogos[1].alpha = 0f;
					m_sprLogos[2].alpha = 0f;
				}
				else if(m_nTime < 40)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[1].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						if(m_sprLogos[1].alpha == 0f)
						{
							m_sprLogos[1].alpha = 1f;
						}
						else
						{
							m_sprLogos[1].alpha = 0f;
						}
					}
					m_sprLogos[0].alpha = 0f;
					m_sprLogos[2].alpha = 0f;
				}
				else if(m_nTime < 60)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[2].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						if(m_sprLogos[2].alpha == 0f)
						{
							m_sprLogos[2].alpha = 1f;
						}
						else
						{
							m_sprLogos[2].alpha = 0f;
						}
					}
					m_sprLogos[0].alpha = 0f;
					m_sprLogos[1].alpha = 0f;
				}
				else if(m_nTime < 80)
				{
					// Reached only at frame 60, because next resets m_nTime to 0; the increment
					// below then starts the new cycle at 1.
					next();
				}
				break;
			case 1:
				if(m_nTime < 20)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[2].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						if(m_sprLogos[2].alpha == 0f)
						{
							m_sprLogos[2].alpha = 1f;
						}
						else
						{
							m_sprLogos[2].alpha = 0f;
						}
					}
					m_sprLogos[0].alpha = 0f;
					m_sprLogos[1].alpha = 0f;
				}
				else if(m_nTime < 40)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[1].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						if(m_sprLogos[1].alpha == 0f)
						{
							m_sprLogos[1].alpha = 1f;
						}
						else
						{
							m_sprLogos[1].alpha = 0f;
						}
					}
					m_sprLogos[0].alpha = 0f;
					m_sprLogos[2].alpha = 0f;
				}
				else if(m_nTime < 60)
				{
					if(m_nFlush == 0)
					{
						m_sprLogos[0].alpha = 1f;
					}
					else if(m_nTime%5 == 0)
					{
						if(m_sprLogos[0].alpha == 0f)
						{
							m_sprLogos[0].alpha = 1f;
						}
						else
						{
							m_sprLogos[0].alpha = 0f;
						}
					}
					m_sprLogos[1].alpha = 0f;
					m_sprLogos[2].alpha = 0f;
				}
				else if(m_nTime < 80)
				{
					next();
				}
				break;
			case 2:
				if(m_nTime < 60)
				{
					// All three flip together; because next zeroes every alpha, they start off and
					// turn on in step.
					if(m_nTime%5 == 0)
					{
						if(m_sprLogos[0].alpha == 0f)
						{
							m_sprLogos[0].alpha = 1f;
						}
						else
						{
							m_sprLogos[0].alpha = 0f;
						}
						if(m_sprLogos[1].alpha == 0f)
						{
							m_sprLogos[1].alpha = 1f;
						}
						else
						{
							m_sprLogos[1].alpha = 0f;
						}
						if(m_sprLogos[2].alpha == 0f)
						{
							m_sprLogos[2].alpha = 1f;
						}
						else
						{
							m_sprLogos[2].alpha = 0f;
						}
					}
				}
				else if(m_nTime < 80)
				{
					next();
				}
				break;
			}
			m_nTime++;
		}
	}
}

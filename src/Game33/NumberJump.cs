/*
 * Moves one digit sprite frame by frame along two parabolic legs. setValue fits a parabola through
 * three points, and setMove sets the per-frame x step and spin for each leg and starts. In Update,
 * state 0 flies the first leg, then refits the parabola and waits in state 1 until animationDone
 * is set from outside. State 2 then flies the second leg with z rising by 15 per frame. Call order
 * is reset, setValue, then setMove.
 */
using UnityEngine;

namespace Game33
{
	public class NumberJump : MonoBehaviour {
		private UISprite m_Sprite;
	
		public GameObject go;
		public bool isJump;
		public float x;
		public float y;
		public float z;
		public float rotation;
		public float x1;
		public float y1;
		public float x2;
		public float y2;
		public float x3;
		public float y3;
		public float x4;
		public float y4;
		public float x5;
		public float y5;
		public float a;
		public float b;
		public float c;
		public float xReal;
		public float yReal;
		public float xMove1;
		public float rotationValue1;
		public float xMove2;
		public float rotationValue2;
		public float timer1;
		public float timer2;
		public int jumpState;
		public int timer;
		public bool animationDone;
	
		// Use this for initialization
		void Awake ()
		{
			m_Sprite = GetComponent<UISprite>();
			go = this.gameObject;
			x = transform.localPosition.x;
			y = transform.localPosition.y;
			z = transform.localPosition.z;
			// Fixed x and y offsets added to or subtracted from the curve to place the sprite.
			x4 = 20;
			y4 = 50;
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(isJump)
			{
				if(jumpState == 0)
				{
					xReal += xMove1;
					yReal = - (a * xReal * xReal + b * xReal + c);
					x = xReal + x4;
					y = yReal - y4;
					z = 0;
					rotation += rotationValue1;
					m_Sprite.transform.localPosition = new Vector3(x,y,z);
					m_Sprite.transform.localRotation = Quaternion.Euler (new Vector3(0,0,rotation));
					// timer starts at 0 from setMove, so the 20th call with timer1 20 moves 20
					// steps of xMove1 and lands exactly on x3. timer1 and timer2 must be whole
					// numbers or the equality checks never fire.
					if(timer == timer1 - 1)
					{
						x1 = x3;
						y1 = y3;
						x3 = x5;
						y3 = y5;
						x2 = (x3 + x1) / 2;			
						y2 = y1 + 20;		
						xMove1 = xMove2;
						rotationValue1 = rotationValue2;
						jumpState = 1;
						// Solves y = a·x² + b·x + c through (x1,y1), (x2,y2) and (x3,y3); the x
						// values must differ or the denominators are zero.
						b = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3))
							/ ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
						a = (y1 - y2 -  b * (x1 - x2)) / (x1 * x1 - x2 * x2);
						c = y1 - a * x1 * x1 - b * x1;
						timer1 = timer2;
						timer = 0;
					}
				}
				else if (jumpState == 1)
				{
					if(animationDone)
					{
						jumpState = 2;
						// timer++ at the end of this same call makes state 2 start at 1. With
						// timer1 20 it moves 23 times, 3 steps past x5, before stopping.
						timer = 0;
					}
				}
				else if (jumpState == 2)
				{
					xReal += xMove1;
					yReal = a * xReal * xReal + b * xReal + c;
					x = xReal - x4;
					y = yReal + y4;
					z += 15;
					rotation += rotationValue1;
					m_Sprite.transform.localPosition = new Vector3(x,y,z);
					m_Sprite.transform.localRotation = Quaternion.Euler (new Vector3(0,0,rotation));
					if(timer == timer1 + 3)
					{
						isJump = false;
					}
				}
			}
			timer++;
		}
	
		/// <summary>
		/// y1 and y3 are negated on entry, but y5 is not. The apex x is the midpoint, with height
		/// y3 − (250 − |x2|). Example: x1 90 and x3 75 give x2 82.5.
		/// </summary>
		public void setValue(float x1, float y1, float x3, float y3, float x5, float y5)
		{
			y1 = -y1;
			y3 = -y3;
			this.x1 = x1;
			this.y1 = y1;
			this.x3 = x3;
			this.y3 = y3;
			this.x5 = x5;
			this.y5 = y5;
			xReal = x1;
			yReal = y1;
			x = xReal + x4;
			y = yReal + y4;
			x2 = (x3 + x1) / 2;
			y2 = y3 - (250 - Mathf.Abs(x2));
			m_Sprite.transform.localPosition = new Vector3(x,y,z);
			b = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3))
				/ ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
			a = (y1 - y2 -  b * (x1 - x2)) / (x1 * x1 - x2 * x2);
			c = y1 - a * x1 * x1 - b * x1;
		}
	
		/// <summary>
		/// Example setMove(20,20) from x1 90 to x3 75: xMove1 is −0.75 per frame and the spin is
		/// 18° per frame, one full turn per leg.
		/// </summary>
		public void setMove(float time1,float time2)
		{
			timer1 = time1;
			timer2 = time2;
			xMove1 = (x3 - x1) / time1;
			rotationValue1 = 360 / time1;
			xMove2 = (x5 - x3) / time2;
			rotationValue2 = 360 / time2;
			isJump = true;
			timer = 0;
			animationDone = false;
		}
	
		public void reset()
		{
			xReal = x1;
			yReal = y1;
			x = xReal + x4;
			y = yReal + y4;
			z = 0;
			rotation = 0;
			m_Sprite.transform.localPosition = new Vector3(x,y,z);
			m_Sprite.transform.localRotation = Quaternion.Euler (new Vector3(0,0,rotation));
			isJump = false;
			jumpState = 0;
		}
	
		/// <summary>
		/// Only 0–9 are shown, as sprites named "0" to "9"; other values leave the sprite
		/// unchanged.
		/// </summary>
		public void setPic(long number)
		{
			if(number < 0 || number > 9)
				return;
			string s = number.ToString();
			m_Sprite.spriteName = s;
		}
	}

}

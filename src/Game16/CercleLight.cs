/*
 * Runs a set of LightEffect objects from one shared color source. Awake hands the same ColorHooker
 * to every light, so stepping its r, g, b in Update recolors all of them together. cercleLight and
 * Prevision start a sweep (animateType 1 or 2) with its own color cycle. enableNormal runs a slow
 * bouncing highlight while no sweep is active, and turnOff or AllkeepLight stop it. The index math
 * in Update needs at least twelve lights, used as two halves of six.
 */
using UnityEngine;

namespace Game16
{
	public class CercleLight : MonoBehaviour 
	{
		public LightEffect[] lights;

		private	ColorHooker spriteColor=new ColorHooker();
		
		private int animateType=0;
		private int animateCounter=0;
		private bool halfSpeed=false;
		private bool quardSpeed=false;
		private bool octSpeed=false;

		/// <summary>
		/// These are the second and third sweep heads. The start methods seed the heads at 0, 3 and
		/// 6 so that three waves run apart. A head at 6 spends one frame resetting to 0 without
		/// touching a light, so the third wave starts one frame late.
		/// </summary>
		private int animateCounter2=0;
		private int animateCounter3=0;

		private bool oneSChange =false;
		private bool isPrevision=false;
		private bool normal=false;

		private int normalCount=0;
		private bool up=false;

		private bool isFastLight=false;



		// Use this for initialization
		void Awake () 
		{
			spriteColor.initThreeColor ();	
			for(int i=0;i<lights.Length;i++)
			{
				lights[i].hookOuterColor(spriteColor);
			}
			oneSChange=false;	
			isPrevision=false;
		}
		
		// Update is called once per frame
		void Update () 
		{
			
			// A head at value c touches the pair 5-c and c+6. Each wave therefore runs outward
			// from the middle pair (5, 6) to the ends (0, 11) over six frames, then pauses one
			// frame while it resets.
			if(this.animateType==1)
			{
				if(animateCounter<6)
				{
					lights[5-animateCounter].slowTouch4();	
					lights[animateCounter+6].slowTouch4();	
					animateCounter++;
					
				}else animateCounter=0;
				//2
				if(animateCounter2<6)
				{
					lights[5-animateCounter2].slowTouch4();	
					lights[animateCounter2+6].slowTouch4();	
					animateCounter2++;
				}else animateCounter2=0;
				
				//3
				if(animateCounter3<6)
				{
					lights[5-animateCounter3].slowTouch4();	
					lights[animateCounter3+6].slowTouch4();				
					animateCounter3++;
				}else animateCounter3=0;
			}else if(this.animateType==2)
			{
				//1
				if(animateCounter<6)
				{
					lights[5-animateCounter].slowTouch3();	
					lights[animateCounter+6].slowTouch3();	
					animateCounter++;
				
				}else animateCounter=0;
				//2
				if(animateCounter2<6)
				{
					lights[5-animateCounter2].slowTouch3();	
					lights[animateCounter2+6].slowTouch3();	
					animateCounter2++;
				}else animateCounter2=0;
				
				//3
				if(animateCounter3<6)
				{
					lights[5-animateCounter3].slowTouch3();	
					lights[animateCounter3+6].slowTouch3();				
					animateCounter3++;
				}else animateCounter3=0;
			}
			
			//change variables
			if(oneSChange)
			{
				// Only one color cycle runs per frame. The cercleLight cycle comes first, then the
				// Prevision cycle, then the normal cycle, which also needs animateType 0.
				spriteColor.sevenColorChange();
			}else if(isPrevision)
			{				
				spriteColor.twoColorChange();
			}else if(this.animateType==0&&this.normal)
			{
				// The color steps every frame, but the highlight below moves less often. halfSpeed
				// passes every second frame, and unless isFastLight is set, quardSpeed and
				// octSpeed halve that twice more. The highlight moves every 8th frame, or every
				// 2nd when fast.
				spriteColor.threeColorChangeHigh();
				halfSpeed=!halfSpeed;
				if(halfSpeed)return;
				else{
					if(!isFastLight)
					{
						quardSpeed=!quardSpeed;
						if(quardSpeed)return;
						else
						{
							octSpeed=!octSpeed;
							if(octSpeed)return;
						}
					}

					// normalCount bounces between 0 and 5. Going up, reaching 6 turns it back to
					// 4; going down, reaching -1 turns it to 1. Starting at 0 with up false, it
					// runs 1, 2, 3, 4, 5, 4, 3, and so on, and the same offset is lit in both
					// halves.
					if(up)
					{
						normalCount++;
						if(normalCount==6)
						{
							normalCount-=2;
							up=false;
						}
					}else{
						normalCount--;
						if(normalCount<0)
						{
							normalCount+=2;
							up=true;
						}
					}
					lights[normalCount].ampSlowTouch1();
					lights[normalCount+6].ampSlowTouch1();
				}
			}
		}
		
		public void cercleLight()
		{
			// If a type 1 sweep is already running, the heads keep their positions. The shared
			// color is not reinitialized here, so the seven-color cycle continues from the current
			// r, g, b and turn.
			oneSChange=true;
			isPrevision=false;
			if(this.animateType==1)
			{
				return;
			}else{
				animateCounter=0;
				animateCounter2=3;
				animateCounter3=6;
			}
			
			animateType=1;
		}
		
		public void Prevision()
		{
			oneSChange=false;
			isPrevision=true;
			if(this.animateType==2)
			{
				return;
			}else{
				animateCounter=0;
				animateCounter2=3;
				animateCounter3=6;
			}
			spriteColor.initSevenColor();
			animateType=2;
		}
		
		public void turnOff()
		{
			// normal is left unchanged. If enableNormal was in effect, the bouncing highlight
			// resumes on the next Update.
			oneSChange=false;
			isPrevision=false;
			isFastLight=false;
			animateType=0;
			for(int i=0;i<lights.Length;i++)
			{
				lights[i].turnOff();
			}
		}
		
		public void enableNormal(bool isFast=false)
		{
			normal=true;
			isFastLight=isFast;

			for(int i=0;i<lights.Length;i++)
			{
				lights[i].SetTransparent();
			}
		}
		
		public void disableNormal()
		{
			normal=false;
			isFastLight=false;

			for(int i=0;i<lights.Length;i++)
			{
				lights[i].ColorAlphaChange(0f,1f,0.46f,0.2f);
			}
		}

		public void AllkeepLight()
		{
			normal=false;
			isFastLight=false;
			for(int i=0;i<lights.Length;i++)
			{
				lights[i].keepLigh1(0.25f);
			}
		}
	}
	
	/// <summary>
	/// Holds one r, g, b color that the lights read. Each step method moves the color one call
	/// further along a cycle, and turn records which leg runs next.
	/// </summary>
	public class ColorHooker
	{
		public float r;
		public float g;
		public float b;
		
		public int turn=0;
		public void initSevenColor()
		{
			this.turn=1;
			r=1f;
			g=1f;
			b=0f;
		}
		
		public void sevenColorChange()
		{
			// Each leg moves 0.1 from one channel to another. The end test reads the value from
			// before this call's step, so the leg switches one call after its rising channel
			// reaches 1. The clamps below keep every channel within 0..1. From initSevenColor's
			// (1,1,0), leg 1 takes about ten calls to reach (0,1,1).
			if(this.turn==1)
			{
				if(b>=1f)turn=2;
				r-=0.1f;
				b+=0.1f;
			}else if(this.turn==2)
			{
				if(r>=1.0f)turn=3;
				g-=0.1f;
				r+=0.1f;
			}else if(this.turn==3)
			{
				if(g>=1.0f)turn=1;
				b-=0.1f;
				g+=0.1f;
			}
			
			if(r>=1f)r=1f;
			if(g>=1f)g=1f;
			if(b>=1f)b=1f;
			if(r<=0f)r=0f;
			if(g<=0f)g=0f;
			if(b<=0f)b=0f;
		}
		
		public void initThreeColor()
		{
			this.turn=1;
			r=0;//0
			g=0.95f;//0.95
			b=1.0f;
		}
		
		public void twoColorChange()
		{
			// This cycle has no clamps. Leg 1 moves red into blue until red reaches 0, then snaps
			// to (0, 0.5, 0.9). Leg 2 moves it back until red reaches 0.9, then snaps to (0.9,
			// 0.5, 0). A turn other than 1 or 2 leaves the color unchanged.
			if(this.turn==1)
			{
				r-=0.1f;
				b+=0.1f;
				if(r<=0f)
				{
					r=0f;
					g=0.5f;
					b=0.9f;
					turn=2;
				}
			}else if(this.turn==2)
			{
				r+=0.1f;
				b-=0.1f;
				if(r>=0.9f)
				{
					r=0.9f;
					g=0.5f;
					b=0f;
					turn=1;
				}
			}
		}
		
		public void threeColorChange()
		{	
			// Three legs in 0.05 steps. Leg 1 fades blue while raising red and green, ending at
			// (1,1,0); leg 2 raises blue to (1,1,1). Leg 3 lowers red and green, with green held
			// at 0.95, until red reaches 0. The color then snaps to (0,0.95,1), which is the value
			// initThreeColor sets.
			if(this.turn==1)
			{
				b-=0.05f;
				g+=0.05f;
				r+=0.05f;
				if(g>=1.0f)g=1.0f;
				if(r>=1.0f)
				{
					r=1.0f;
				}
				if(b<=0f)
				{
					r=1.0f;
					g=1.0f;
					b=0f;
					turn=2;
				}				
				
			}else if(this.turn==2)
			{
				b+=0.05f;
				if(b>=1f)
				{
					r=1f;
					g=1f;
					b=1f;
					turn=3;
				}
			}else if(this.turn==3)
			{
				r-=0.05f;
				g-=0.05f;
				if(g<0.95f)g=0.95f;
				if(r<=0f)
				{
					r=0f;
					g=0.95f;
					b=1f;
					turn=1;
				}
			}	
		}
		public void threeColorChangeLow()
		{
			// Rotates among (0,0,0.5), (0,0.5,0) and (0.5,0,0) in 0.1 steps. It snaps exactly to
			// each corner once the rising channel reaches 0.5.
			if(this.turn==1)
			{
				r-=0.1f;
				g-=0.1f;
				b+=0.1f;
				
				if(g<=0.0f)g=0.0f;
				if(r<=0.0f)r=0.0f;
				if(b>=0.5f)
				{
					r=0.0f;
					g=0.0f;
					b=0.5f;
					turn=2;
				}
				
			}else if(this.turn==2)
			{
				r-=0.1f;
				g+=0.1f;
				b-=0.1f;
				
				if(b<=0f)b=0f;
				if(r<=0.0f)r=0.0f;
				if(g>=0.5f)
				{
					r=0.0f;
					g=0.5f;
					b=0.0f;
					turn=3;
				}
			}else if(this.turn==3)
			{
				r+=0.1f;
				g-=0.1f;
				b-=0.1f;
				
				if(g<=0.0f)g=0.0f;
				if(b<=0f)b=0f;
				if(r>=0.5f)
				{
					r=0.5f;
					g=0.0f;
					b=0f;
					turn=1;
				}
			}	
		}
		public void threeColorChangeHigh()
		{	
			// Same rotation as threeColorChangeLow, but between (0,0,1), (0,1,0) and (1,0,0), with
			// about ten calls per leg. From initThreeColor's (0,0.95,1), the first call already
			// makes b 1.1, so the color snaps straight to (0,0,1) and leg 2 begins.
			if(this.turn==1)
			{
				r-=0.1f;
				g-=0.1f;
				b+=0.1f;
				
				if(g<=0.0f)g=0.0f;
				if(r<=0.0f)r=0.0f;
				if(b>=1.0f)
				{
					r=0.0f;
					g=0.0f;
					b=1f;
					turn=2;
				}
				
			}else if(this.turn==2)
			{
				r-=0.1f;
				g+=0.1f;
				b-=0.1f;
				
				if(b<=0.0f)b=0.0f;
				if(r<=0.0f)r=0.0f;
				if(g>=1.0f)
				{
					r=0.0f;
					g=1f;
					b=0.0f;
					turn=3;
				}
			}else if(this.turn==3)
			{
				r+=0.1f;
				g-=0.1f;
				b-=0.1f;
				
				if(g<=0.0f)g=0.0f;
				if(b<=0.0f)b=0.0f;
				if(r>=1.0f)
				{
					r=1.0f;
					g=0.0f;
					b=0.0f;
					turn=1;
				}
			}	
		}
	}
}

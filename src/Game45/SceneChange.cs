/*
 * Runs an iris-style transition: four square sprites grouped around the centre and four bars
 * pushed outward, all sized from one rate. close starts at maxRate and shrinks the rate each
 * frame, and open starts at 0 and grows it, until Update returns to idle.
 */
using UnityEngine;

namespace Game45
{
	public class SceneChange : MonoBehaviour {
		public UISprite q0 ;
		public UISprite q1 ;
		public UISprite q2 ;
		public UISprite q3 ;
		public UISprite left ;
		public UISprite right ;
		public UISprite topp ;
		public UISprite downn ;

		int animateType = 0;

		float fixWidth = 0;
		float halfWidth = 0;
		/// <summary>
		/// One unit of rate is 64 units of width, so maxRate 10 gives 640.
		/// </summary>
		float radius = 64 ;
		float maxRate = 10;
		float currentSize =1 ;
		
		/// <summary>
		/// The rate changes by 0.5 per frame. From 10, close reaches 0 after 20 frames and stops on
		/// the 21st, when the rate drops below 0. open mirrors this, stopping when it passes 10.
		/// </summary>
		void Update(){
			if ( this.animateType == 0 ) {
				return ;
			}else if ( animateType == 1 ) {
				currentSize -= 0.5f;
				if( currentSize < 0 ){
					animateType = 0 ;
					return ;
				}
				setSize (currentSize);
			}else if ( animateType == 2 ) {
				currentSize += 0.5f;
				if( currentSize > maxRate ){
					animateType = 0 ;
					return ;
				}
				setSize (currentSize);
			}
		}
		
		
		Vector3 templocation = new Vector3();
		
		
		
		/// <summary>
		/// Each quad is fixWidth square and is placed half a width out along both axes, one per
		/// diagonal. At rate 10 that is 640 units at (±320, ±320).
		/// </summary>
		void setSize(float ratial){

			fixWidth = radius * ratial;
			halfWidth = fixWidth/2;
			
			this.q0.width = (int)fixWidth ;
			this.q0.height = (int)fixWidth ;
			
			this.templocation.x = -halfWidth ;
			this.templocation.y = halfWidth ;
			
			this.q0.gameObject.transform.localPosition = this.templocation ;
			
			
			this.q1.width = (int)fixWidth ;
			this.q1.height = (int)fixWidth ;
			
			this.templocation.x = -halfWidth ;
			this.templocation.y = -halfWidth ;
			
			this.q1.gameObject.transform.localPosition = this.templocation ;
			
			this.q2.width = (int)fixWidth ;
			this.q2.height = (int)fixWidth ;
			
			this.templocation.x = halfWidth ;
			this.templocation.y = -halfWidth ;
			
			this.q2.gameObject.transform.localPosition = this.templocation ;
			
			this.q3.width = (int)fixWidth ;
			this.q3.height = (int)fixWidth ;
			
			this.templocation.x = halfWidth ;
			this.templocation.y = halfWidth ;
			
			this.q3.gameObject.transform.localPosition = this.templocation ;
			
			this.templocation.x = 0;
			this.templocation.y = 0;
			
			// The bars sit at ±(fixWidth + 398) on their axis. That is ±1038 at rate 10 and ±398
			// at rate 0.
			templocation.x = - fixWidth - 400 + 2 ;
			this.left.gameObject.transform.localPosition = this.templocation ;
			
			this.templocation.x = 0;
			this.templocation.y = 0;
			
			templocation.x = fixWidth + 400 - 2 ;
			this.right.gameObject.transform.localPosition = this.templocation ;
			
			
			this.templocation.x = 0;
			this.templocation.y = 0;
			
			templocation.y = fixWidth + 400 - 2 ;
			this.topp.gameObject.transform.localPosition = this.templocation ;
			
			this.templocation.x = 0;
			this.templocation.y = 0;
			
			templocation.y = - fixWidth - 400 + 2 ;
			this.downn.gameObject.transform.localPosition = this.templocation ;
		}
		
		/// <summary>
		/// Applies size 0 at once, so the first frame shows the closed state before growing.
		/// </summary>
		public void open(){

			currentSize = 0.0f;
			setSize (currentSize);
			animateType = 2 ;
		}

		public void close(){

			currentSize = maxRate;
			setSize (currentSize);
			animateType = 1 ;
		}
	}
}

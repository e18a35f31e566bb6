/*
 * Plays an explosion by swapping the sprite name. setPictures picks a block of frames by type and
 * restarts the sequence at frame 0, and setStatus then moves within that block's 17 frames, 0 to
 * 16.
 */
using UnityEngine;

namespace  Selnoto
{
	public class CBoomBitmapStateMachine : DrawBase
	{
		private int currentIndex=-1;
		private static int MAX_PIC;	
		private int[] PICNO = {68,51,34,17,0,85};
		private int picType;
		
		public CBoomBitmapStateMachine ()
		{
		}
		
		public void init(int _picIndex, int _picType)
		{
			picType = _picType;
			setPictures(picType);
		}
		
		public void setStatus(int newStatus)
		{
			// An index of 17 or more is ignored, so repeated +1 calls stop at frame 16. An
			// unchanged index skips the sprite update.
			if ((newStatus < 17)&&(currentIndex != newStatus))
			{
				currentIndex = newStatus;
				// The frame name is the block start plus the index in four digits: type 1 with
				// index 3 gives 51+3, "boom_0054".
				spriteName = "boom_" + (PICNO[picType] + currentIndex).ToString("0000");
			}
		}	
		
		public int getCurrentIndex()
		{
			return currentIndex;
		}
		
		public void setPictures(int _picType)
		{
			picType = _picType;
			currentIndex = -1;
			setStatus(0);
		}
		
		public float getWidth()
		{ 
			return this.width;
		}
		
		public float getHeight()
		{	
			return this.height;
		}
	}
}

/*
 * Each time this global event fires, it rewinds the target cutscene to loopPoint and plays it
 * again until it has fired loopTimes times. With loopTimes 3, the first two firings rewind and the
 * third lets playback run on.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;

	[CutsceneItem("Cutscene", "Loop Cutscene", CutsceneItemGenre.GlobalItem)]
	public class LoopCutscene : CinemaGlobalEvent
	{
		public Cutscene cutscene     = null;
		public float    loopPoint    = 0.0f;
		public int 		loopTimes 	 = 0;

		private int 	mLoopedTimes = 0;

		public override void Initialize()
		{
			mLoopedTimes = 0;
			// The clamp uses the owning Cutscene's Duration, not the length of the target cutscene
			// field.
			loopPoint	= Mathf.Max(0.0f, Mathf.Min(Cutscene.Duration, loopPoint));
			// A loop point less than a 1/30 s frame before the fire time, or after it, moves back
			// one frame: with firetime 2.0 and loopPoint 1.99, the loop point becomes about 1.957.
			if((firetime - loopPoint) < 1.0f / 30.0f)
			{
				loopPoint -= 1.0f / 30.0f;
			}
		}
		public override void Trigger()
		{
			if(cutscene != null)
			{
				mLoopedTimes ++;
				if(mLoopedTimes < loopTimes)
				{
					cutscene.SetRunningTime(loopPoint);
					cutscene.Play();
				}
			}
		}
	}
}

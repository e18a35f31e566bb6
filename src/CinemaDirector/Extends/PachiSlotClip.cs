/*
 * Pauses the owning Cutscene when the clip ends. Trigger does nothing, and stage isn't read here.
 */
namespace CinemaDirector.Extends
{
	using UnityEngine;

	[CutsceneItem("Cutscene", "Pachi Slot Clip", CutsceneItemGenre.GlobalItem)]
    public class PachiSlotClip : CinemaGlobalAction
    {
		public PachiSlot.Stage stage;

        public override void Trigger()
        {
		}

		public override void End()
		{
			if(Cutscene)
			{
                Cutscene.Pause ();
			}
		}
    }
}

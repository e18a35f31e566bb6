namespace CinemaDirector.Extends
{
	using System;

	/// <summary>
	/// What a GeneralEventHandler receives: the cutscene that fired and the event's name.
	/// </summary>
	public class GeneralEventArgs : EventArgs
	{
		public GeneralEventArgs(Cutscene cutscene, string eventName)
		{
			Cutscene = cutscene;
			EventName = eventName;
		}

		public Cutscene Cutscene { get; private set; }

		public string EventName { get; private set; }
	}
}

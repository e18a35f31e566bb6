namespace Game60.BonusGame
{
	/// <summary>
	/// Callers advance it by passing each frame's delta time to Update.
	/// </summary>
	public interface IAnimation
	{
		void ReStart();
		
		void Stop();

		/// <param name="_fDeltaTime">Frame Delta Time</param>
		void Update(float _fDeltaTime);

		bool IsPlaying();
	} // interface IAnimation
} // namespace Game60.BonusGame

namespace Game60.BonusGame
{
	/// <summary>
	/// Call ToFirst to reset, then check HasNext before each Next.
	/// </summary>
	public interface Iterator<T>
	{
		void ToFirst();
		
		T Next();

		bool HasNext();
	} // interface Iterator
} // Game60.BonusGame

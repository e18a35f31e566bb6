using Game26;
namespace Game15
{
	public class Ball : PhysicsObject
	{
		/// <summary>
		/// 有沒有被discHoler拉住；
		///跟cliderType那些的功能不一樣；
		///cliderType是球和球發生碰撞的時候影響計算；
		///hooked是計算下一個球可不可以被speedup，被speedup的話，兩個球同時飛，就會出錯；
		/// </summary>
		public bool hooked;
		public int decideHole;
		public bool nextReady;



		public Ball()
		{
			cliderType = 1;//collider type 
			// The diameter of 22 is scaled by PhysicsCounter.ratial and halved, and the int cast
			// drops any fraction.
			halfWidth = (int)((22 * PhysicsCounter.ratial) / 2);//實體半徑
			halfHeight = (int)((22 * PhysicsCounter.ratial) / 2);//實體半徑
		}

	}

}

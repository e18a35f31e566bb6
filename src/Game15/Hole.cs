/*
 * Defines a hole as a physics object whose size, position and gravity are scaled by
 * PhysicsCounter.ratial, and which forwards hit, in-hole and gravity callbacks to its owning
 * OrthWorld, passing its own index for the first two.
 */
namespace Game15
{
	sealed class Hole : PhysicsObject
	{
		public int index;
		public OrthWorld mother;
		public Hole(int width, int height, float ix, float iy, float igravity, int iindex, OrthWorld imother)
		{
			mother = imother;
			index = iindex;
			cliderType = 4;//World using
			gravity = (int)(igravity * PhysicsCounter.ratial);//空間重力

			halfWidth = (int)((width * PhysicsCounter.ratial) / 2);//實體半徑
			halfHeight = (int)((height * PhysicsCounter.ratial) / 2);//實體半徑
			x = (int)(ix * PhysicsCounter.ratial);
			y = (int)(iy * PhysicsCounter.ratial);
		}
		
		public override void getHit()//被碰撞的時候,這裡寫回饋，
		{
			mother.touchHole(index);
		}

		public override void inHole()
		{
			mother.inHole(index);
		}

		public override void gravityEffect()
		{
			mother.holeGravity();
		}
	}
	
}

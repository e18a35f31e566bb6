/*
 * Shakes a UIWidget or UIPanel near its rest position by stepping through a loop of 50 random
 * points, and sends it back to rest when asked. Init picks the component from currentSlotRockType
 * and records the rest position, so it must run before the other methods. AniPlay fills the path
 * and starts state 1. Update then moves one segment at a time, and PrepareStop makes the next
 * segment end at rest.
 */
using UnityEngine;

namespace Game39
{
	public class SlotRock : MonoBehaviour
	{
		public enum SlotRockType
		{
			Panel,
			Widget
		}
		public SlotRockType currentSlotRockType = SlotRockType.Widget;


		private bool isAnimationPlay = false;
		private int currentAniState = 0;


		private float time = 0.0f;

		private Vector3 tempPos = new Vector3(0.0f,0.0f,0.0f);
		private Vector3 resetPos = new Vector3(-90.0f, 0.0f, 0.0f);

		private Vector2 startPos = new Vector3(-90.0f, 0.0f, 0.0f);
		private Vector2 endPos = Vector2.zero;

		private float speed = 250.0f;
		private Vector2[] path = new Vector2[50];
		private UIWidget objWidget;
		private UIPanel objPanel;
		private int pathIndex = 0;
		private bool isStop = false;


		public void Init()
		{
			if(currentSlotRockType == SlotRockType.Widget)
			{
				objWidget = gameObject.GetComponent<UIWidget>();
				resetPos = objWidget.transform.localPosition;
				
			}
			else if(currentSlotRockType == SlotRockType.Panel)
			{
				objPanel = gameObject.GetComponent<UIPanel>();
				resetPos = objPanel.transform.localPosition;
				
			}
		}

		void Update()
		{
			if(isAnimationPlay)
			{
				switch(currentAniState)
				{
					case 0:
						return;
					case 1:
						{
							// time is a frame count. At speed 250 the first frame's step of 250
							// units exceeds any gap between path points, so each segment finishes
							// in one frame.
							time += 1;
							// Only x is compared to decide whether a segment is done.
							if (tempPos.x != endPos.x)
							{
								tempPos = Vector2.MoveTowards(startPos, endPos, (time) * speed);
								if (currentSlotRockType == SlotRockType.Widget)
								{
									objWidget.transform.localPosition = tempPos;
								}
								else if (currentSlotRockType == SlotRockType.Panel)
								{
									objPanel.transform.localPosition = tempPos;
								}
							}
							else
							{
								// After a stop request the next segment targets resetPos. Once the
								// object is there, this branch re-aims at resetPos every frame, so
								// it rests there, still in state 1, until AniStop is called.
								if (isStop)
								{
									SetTargetPos();
									break;
								}

								// Segments run 0→1 up to 48→49, then 49→0, and then restart from
								// 0.
								if(pathIndex+1 >= path.Length )
								{
									pathIndex = 0;
								}
								else
								{
									pathIndex += 1;
								}	

								time = 0.0f;
								startPos = path[pathIndex];

								if (pathIndex + 1 < path.Length)
								{
									endPos = path[pathIndex + 1];
								}
								else
								{
									endPos = path[0];
								}
							}								
						}
						break;
					case 2:
						{
							if (tempPos.x != endPos.x)
							{
								tempPos = Vector2.MoveTowards(startPos, endPos, (time) * speed);
								if (currentSlotRockType == SlotRockType.Widget)
								{
									objWidget.transform.localPosition = tempPos;
								}
								else if (currentSlotRockType == SlotRockType.Panel)
								{
									objPanel.transform.localPosition = tempPos;
								}
							}
							else
							{
								AniStop();
							}
						}
						break;
				}


			}
		}

		public void AniPlay()
		{
			isStop = false;
			currentAniState = 1;
			pathIndex = 0;


			float randomPosX = 0.0f;
			float randomPosY = 0.0f;
	
			int xr = 0;
			int yr = 0;
			for (int i = 0; i < path.Length; i++)
			{
				// Each point is x = -90 ± a value from 1 to 5 and y = ± a value from 1 to 3. For
				// example, 3 with xr 0 gives x = -93.
				randomPosX = Random.Range(1.0f,5.0f);
				xr = Random.Range(0, 2);
				randomPosY = Random.Range(1.0f, 3.0f);
				yr = Random.Range(0, 2);

				if (xr == 0)
				{
					randomPosX *= -1.0f;
				}

				if (yr == 0)
				{
					randomPosY *= -1.0f;
				}

				randomPosX -= 90;
		
				path[i] = new Vector2(randomPosX, randomPosY);
			}

			startPos = path[pathIndex];
			endPos = path[pathIndex + 1];

			isAnimationPlay = true;
		}
		public void PrepareStop()
		{
			isStop = true;
		}
		public void SetTargetPos()
		{		
			time = 0.0f;
			startPos = path[pathIndex];
			endPos = resetPos;
		}

		public void AniStop()
		{
			time = 0.0f;
			isAnimationPlay = false;
			
			currentAniState = 0;
			Reset();
		}


		private void Reset()
		{
			pathIndex = 0;

			if (currentSlotRockType == SlotRockType.Widget)
			{
				objWidget.transform.localPosition = resetPos;
			}
			else if (currentSlotRockType == SlotRockType.Panel)
			{
				objPanel.transform.localPosition = resetPos;
			}
		}
	}
}

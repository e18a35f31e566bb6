/*
 * Drives one wall tile. construct wires up the child widgets and a hover listener. Hovering the
 * blue button then starts a looping shake, and leaving it stops the shake unless the owning
 * WallFrameMachine is auto-selecting. While isAnimationPlay is set, Update moves the wall's parent
 * through a ten-point path, sharing textPos with the hover handler and ChangeUISprite. The other
 * public methods swap sprites, launch the jump, and show odds or a card through WallRate and the
 * card sprite, and Reset restores the starting look.
 */
using UnityEngine;

namespace Game05
{
	public class WallFrameUnit : MonoBehaviour
	{
		

		/// <summary>
		/// Set in the Inspector; construct uses it directly, so it must be assigned before
		/// construct runs.
		/// </summary>
		public UISprite wall;
		[HideInInspector]
		public string frameUnitName = string.Empty;
		private Transform wallPage;
		[HideInInspector]
		public UIButton blueEffect;
		[HideInInspector]
		public UISprite blueEffectSprite;

		private WallFrameMachine mother;
		private UIWidget bonusRate;
		private UISprite card;
		private WallJumpAni wallJumpAni;
	
		[HideInInspector]
		public WallRate wallRate;


		private Vector3 textPos = new Vector3(0, 0, 0);
		private Vector3 resetPos = new Vector3(0, 0, 0);

        private float time = 0;
		private float speed = 50;

		private int currentAniState;
        private float currentPosY;

		private Vector3 changeRotation = Vector3.zero;
		[HideInInspector]
		public GameObject carkMask;	
		private GameObject cardEffect;
		private ParticleSystem circle;
		private RayAni ray;

		//轉盤走道
		private Vector2 startPos = Vector2.zero;
		private Vector2 endPos = Vector2.zero;
		private Vector2[] path = new Vector2[10];
		[HideInInspector]
		public bool isAnimationPlay;

		int pathIndex;

		/// <summary>
		/// Must run before any other call or hover event, since every private reference used later
		/// is found here by child name under WallPage.
		/// </summary>
		public void construct(WallFrameMachine imother)
        {
			wallPage = gameObject.transform.Find ("WallPage");
			blueEffect = wallPage.transform.Find ("blueEffect").GetComponent<UIButton> ();
			blueEffectSprite = blueEffect.gameObject.GetComponent<UISprite> (); 
			bonusRate = wallPage.transform.Find ("BonusRate").GetComponent<UIWidget>();
			carkMask = wallPage.transform.Find ("cardMask").gameObject;
			cardEffect = wallPage.transform.Find ("CardEffect").gameObject;
			circle = cardEffect.transform.Find ("circle").GetComponent<ParticleSystem>();
			ray = circle.transform.Find ("ray").GetComponent<RayAni> ();
			wallRate = bonusRate.GetComponent<WallRate>();
			wallRate.Init();
			wallJumpAni = wall.GetComponent<WallJumpAni> ();
			card = wallPage.transform.Find ("card").GetComponent<UISprite>();

			mother = imother;
			frameUnitName = gameObject.name;
			// Moves are applied to the wall's parent; resetPos keeps this starting position for
			// hover-out.
			textPos = wall.transform.parent.localPosition;
			resetPos = textPos;


			UIEventListener.Get(blueEffect.gameObject).onHover += WallButtonOnHover;
			
        }

		void Update ()
		{
			if(isAnimationPlay)
			{

				if (currentAniState == 0)
				{
					time = 0;
				}
				else if(currentAniState == 1)
				{
				}
				else if(currentAniState == 2)
				{
					time += 1;

					if(textPos.x != endPos.x)
					{
						// Each frame steps from startPos by time*speed. Waypoints lie within ±1 on
						// each axis and speed is at least 3, so any leg (at most about 2.83 long)
						// is covered on the first frame: the parent snaps to endPos and the next
						// frame advances.
						textPos = Vector2.MoveTowards (startPos, endPos, time * speed);
						wall.transform.parent.localPosition = textPos;
					}
					else
					{
						// Advancing wraps the loop: after index 8 the leg is path[9] to path[0],
						// then index 9 wraps to 0 and the leg is path[0] to path[1].
						if(pathIndex + 1 >= path.Length)
						{
							pathIndex = 0;
						}
						else
						{
							pathIndex ++;
						}
						time = 0;
						startPos = path [pathIndex];

						if(pathIndex + 1 < path.Length)
						{
							endPos = path [pathIndex+1];
						}
						else
						{
							endPos = path[0];
						}

					}

				}

			}
		}

		void WallButtonOnHover(GameObject go, bool isOver)
		{
			if (isOver)
			{
					Ani2Play(true);
			}
			else
			{
				// During auto-select the shake keeps running after hover-out; otherwise it stops
				// and the parent returns to resetPos.
				if(!mother.isAutoSelectWall)
				{
					Ani2Stop();
					pathIndex = 0;
					textPos = resetPos;
					wall.transform.parent.localPosition = textPos;
				}

			}
		}

		/// <summary>
		/// Ani2s this instance.
		/// </summary>
		public void Ani2Play(bool isSelect = false)
		{
			currentAniState = 2;
			pathIndex = 0;

			if(!isSelect)
			{
				for (int i = 0; i < 10; i++)
				{
					// Each component gets a magnitude in [0.3, 1) and a sign from the int Range(0,
					// 2), which yields 0 or 1, so about half the components are negated.
					float x = Random.Range (0.3f, 1f);
					int x_flag = Random.Range (0, 2);
					float y = Random.Range (0.3f, 1f);
					int y_flag = Random.Range (0, 2);

					if (x_flag == 0)
					{
						x *= -1;
					}
					if (y_flag == 0)
					{
						y *= -1;
					}
					path [i] = new Vector2 (x, y);
				}
				speed = Random.Range (4, 4.5f);
			}
			else
			{
				path [0] = new Vector2 (0.3f, -0.5f);
				path [1] = new Vector2 (0.1f, 0.3f);
				path [2] = new Vector2 (0.8f, 1f);
				path [3] = new Vector2 (-0.1f, -0.5f);
				path [4] = new Vector2 (-1f, -0.3f);
				path [5] = new Vector2 (0.4f, 0.4f);
				path [6] = new Vector2 (0.9f, -0.5f);
				path [7] = new Vector2 (-0.2f, 0.5f);
				path [8] = new Vector2 (0.8f, -0.8f);
				path [9] = new Vector2 (1f, 0.6f);
				speed = 3;

			}

			startPos = path [pathIndex];
			endPos = path [pathIndex + 1];
			isAnimationPlay = true;
		}

		public void Ani2Stop()
		{

			time = 0;
			isAnimationPlay = false;
			currentAniState = 0;
		}

		/// <summary>
		/// Walls the boom play.
		/// </summary>
		/// <param name="endPos">End position.</param>
		/// <param name="high">High.</param>
		public void WallBoomPlay(Vector3 endPos, int high)
		{
			// WallJumpAni flies the wall over 30 frames along a cubic Bezier from its current
			// local position to endPos, with the control points raised by high.
			wallJumpAni.setStart (endPos, high);
		}   
		/// <summary>
		/// 鈕扣爆開...
		/// </summary>
		/// <param name="triggerButton">Trigger button.</param>
		public void BoomEffectPlay(GameObject triggerButton)
		{
			//トリガーされたのでレイヤーをロック
			Game05Main.GetInstance.isWaitSelectWall = false;
			//トリガーの処理
			Coroutine i = CoroutineMgr.GetInstance.StartCoroutine (mother.BoomEffectPlay (triggerButton.transform.parent.parent.gameObject));
			// The wall hides at once while the machine's coroutine, hosted by CoroutineMgr, runs
			// on the button's grandparent object.
			wall.alpha = 0;
		}

		public void ChangeRangeUISprite()
		{
			wall.spriteName = "wall1";
		}

		public void ChangeRangeAngle(float angle)
		{
			changeRotation.z = angle;
			wall.transform.localEulerAngles = changeRotation;
		}
		/// <summary>
		/// 牌で結果が見えなくなるイベント？
		/// </summary>
		public void SetFlopAni()
		{
			ShowCardMask (true);
		}

		/// <summary>
		/// Changes the U is sprite.
		/// </summary>
		public void ChangeUISprite()
		{

			wall.spriteName = "wall2";

			//ランダムに移動
			currentPosY = textPos.y;
			// Offsets build up in textPos until Reset: y drops by 0 to 15, the rotation is a whole
			// degree from 0 to 359, and x shifts by an int from -25 to 24.
			float x = Random.Range (0f, 15f);
			textPos.y = currentPosY - x;
			wall.transform.parent.localPosition = textPos;
		
			float rota = Random.Range(0, 360);
			changeRotation.z = rota;
			wall.transform.localEulerAngles = changeRotation;
			//横移動追加
			textPos.x += UnityEngine.Random.Range (-25, 25);
			wall.transform.parent.localPosition = textPos;
		}

		/// <summary>
		/// TM80_Select
		/// %なるやつ
		/// </summary>
		/// <param name="_isShow">If set to <c>true</c> is show.</param>
		public void ShowCardMask(bool _isShow)
		{
			carkMask.gameObject.SetActive (_isShow);
		}

		public void BtnBlueEffectEnabled(bool isShow)
		{
			blueEffect.isEnabled = isShow;
		}

		public void Reset()
		{
			//すべてにリセットをかける
			pathIndex = 0;
			wall.spriteName = "wall";
			wall.alpha = 1;
			BtnBlueEffectEnabled (true);
			ShowCardMask (false);
			wallRate.Reset();


			float rota = Random.Range(0, 0);
			changeRotation.z = rota;
			wall.transform.localEulerAngles = changeRotation;
			textPos = resetPos;
			// Zeroing the wall undoes the jump offset, and zeroing the parent undoes the shake and
			// ChangeUISprite moves.
			wall.transform.localPosition = Vector3.zero;
			wall.transform.parent.localPosition = Vector3.zero;

			BtnBlueEffectEnabled (true);
		}

		public void CardEffectIsPlay(bool isPlay, bool isCard = false)
		{
			if(isPlay)
			{
				SoundManager.GetInstance.PlayOnce (0);
				circle.gameObject.SetActive (true);
				circle.Play ();
				ray.RayAniPlay (true);
				if(isCard)
				{
					card.depth = 11;
					GameNetworkMgr.Current.Transmit (new byte[] { 30 });
				}
			}
			else
			{
				// Turning off restores card depth 3 and lowers the WallRate digits, undoing both
				// isCard and a result's SetIconDepth(true).
				circle.gameObject.SetActive (false);
				circle.Stop ();
				ray.RayAniPlay (false);
				card.depth = 3;
				wallRate.SetIconDepth (false);
			}
		} 

		public void AssignOdds(int index, bool isResult)
		{
			//單個出目甲燈泡
			if(index > 0 && index < 21)
			{
				// Indexes 1 to 20 show odds digits, 21 and 22 show a card sprite, and any other
				// index changes nothing. Example score: singleLineBet 10 and cannonResult 3 add
				// 10*9*3 = 270.
				bonusRate.alpha = 1;
				card.alpha = 0;
				wallRate.SetNum (index, isResult);
				if (isResult)
				{
					Game05Main.GetInstance.AddTotalScore ( Game05Main.GetInstance.singleLineBet * 9 * Game05Main.GetInstance.cannonResult);
				}
			}
			else if(index == 21)
			{
				bonusRate.alpha = 0;
				card.alpha = 1;
				card.spriteName = "z20_big";
			}
			else if(index == 22)
			{
				bonusRate.alpha = 0;
				card.alpha = 1;
				card.spriteName = "z21_big";
			}
		}
	}
}

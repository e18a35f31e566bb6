/*
 * Builds a 3×3 grid of spinning frames from three clones of a column prefab, subscribes to their
 * events, and drives their spins from Update. init must run first. Play sets a mode that TheTurn
 * consumes: mode 1 starts all nine frames at once, and mode 2 starts one frame every other Update
 * toward the results given by SetFinalFrame. EventStopFrameFun counts frame stops. At nine it
 * either sends a packet for a special middle result or schedules EventOver. A later stop from the
 * restarted middle frame fades the overlay and ends the round. Release removes the handlers.
 */
using System;
using UnityEngine;

namespace Game21
{
	public class ASTheFrameMgr : MonoBehaviour
	{
		public int textureHeight = 170;

		public int textureWidth = 170;

		public UIAtlas atlasOneFrame;

		public UIAtlas[] altasAnimation;

		public GameObject framePrefeb;

		public string[] textureNames;

		public string[] LightName;

		public int w = 3;

		public int h = 3;

		[HideInInspector]
		public ASTheFrame[] singleFields;

		private float alphaValue = 1f;

		[HideInInspector]
		public int[,] fr = new int[,] { { 2, 5, 8 }, { 1, 4, 7 }, { 0, 3, 6 }, { 0, 4, 8 }, { 0, 1, 2 }, { 3, 4, 5 }, { 6, 7, 8 }, { 6, 4, 2 } };

		[HideInInspector]
		public int[] lines = new int[8];

		/// <summary>
		/// Final result per frame, set by SetFinalFrame. At index 4, a value above 9 marks the
		/// special middle result.
		/// </summary>
		private int[] allDestination;

		private int animateType;

		private int counter;

		private int step;

		[HideInInspector]
		public int stopCount;

		[HideInInspector]
		public bool theStop;

		[HideInInspector]
		public bool getPacket;

		[HideInInspector]
		private bool alphaSw;

		public event System.Action<bool> EventOver;

		public int theAddValue
		{
			get
			{
				return singleFields[4].sp;
			}
		}

		public void init()
		{
			// The loops below fill nine entries, matching the default w = h = 3.
			int frameCount = w * h;
			singleFields = new ASTheFrame[frameCount];
			allDestination = new int[frameCount];
			Vector3[] columnPositions = new Vector3[]
			{
				new Vector3(256f, 142f),
				new Vector3(256f, -21f),
				new Vector3(256f, -182f)
			};
			int frameIndex = 0;
			for (int i = 0; i < 3; i++)
			{
				GameObject column = UnityEngine.Object.Instantiate<GameObject>(this.framePrefeb);
				// Only the middle clone gets a clipping panel, and the shared overlay objects are
				// moved under it so they are clipped with it.
				if (i == 1)
				{
					UIPanel uipanel = column.AddComponent<UIPanel>();
					uipanel.depth = 1;
					uipanel.clipping = UIDrawCall.Clipping.SoftClip;
					uipanel.baseClipRegion = new Vector4(14f, 0f, 550f, 157f);
					uipanel.clipSoftness = Vector2.zero;
				}
				column.transform.parent = base.transform;
				column.transform.localScale = new Vector3(1f, 1f, 1f);
				column.transform.localPosition = columnPositions[i];
				ASTheFrameList frameList = column.GetComponent<ASTheFrameList>();
				if (i == 1)
				{
					GameObject middleColumn = frameList.gameObject;
					ASRef.instance.AnimationFrameSP5.transform.parent = middleColumn.transform;
					ASRef.instance.AnimationFrameSP5.transform.localPosition = new Vector3(9f, 0f, 0f);
					ASRef.instance.MiddleSpriteDown.gameObject.transform.parent = middleColumn.transform;
					ASRef.instance.MiddleSpriteLight.gameObject.transform.parent = middleColumn.transform;
				}
				for (int j = 0; j < 3; j++)
				{
					// frameIndex equals i * 3 + j, so clone 1 slot 2 gives index 5.
					this.singleFields[frameIndex] = frameList.ASTheFrame[j];
					// The int Range excludes its upper bound. With 12 names, start falls in 0..8.
					int start = UnityEngine.Random.Range(0, this.textureNames.Length - 3);
					this.singleFields[frameIndex].construct(this, this.atlasOneFrame, this.textureNames, this.textureHeight, frameIndex, start);
					this.singleFields[frameIndex].EventStop += new Action<string>(EventStopFrameFun);
					this.singleFields[frameIndex].EventOver += new Action<string>(EventOverFrameFun);
					this.singleFields[frameIndex].EventPlaySound += new Action<string>(EventPlaySoundFun);
					frameIndex++;
				}
			}
			// The prefab is deactivated only after all three clones exist, so each clone was
			// created active.
			this.framePrefeb.SetActive(false);
			ASRef.instance.AnimationFrameSP5.GetComponent<AS2DAnimationTime>().EventEveryAction += new Action<AS2DAnimationTime, int>(EventEveryActionFun);
		}

		public void PlayAnimation(int Line)
		{
			this.lines[Line] = 1;
			for (int i = 0; i < 3; i++)
			{
				this.singleFields[this.fr[Line, i]].Play();
				if (i == 1)
				{
					if (this.singleFields[this.fr[Line, i]].lastIndex == 9)
					{
						Game21Center.instance.PlaySound(SOUND_TYPE.BG_EFFECT, false);
					}
				}
			}
		}

		public void SetFrameTextureName(int frameIndex, int textureIndex)
		{
			this.singleFields[frameIndex].setDownSprite(this.textureNames[textureIndex]);
		}

		private void EventStopFrameFun(string frameName)
		{
			this.stopCount++;
			// Nine stops means every frame has stopped once.
			if (this.stopCount == 9)
			{
				// For a special middle result, the overlays are aligned with frame 4's upPic and a
				// one-byte request is sent. In test mode a fixed reply is fed straight back to the
				// receive handler.
				if (this.allDestination[4] > 9)
				{
					ASRef.instance.MiddleSpriteDown.gameObject.transform.localPosition = new Vector3(this.singleFields[4].upPic.gameObject.transform.localPosition.x, this.singleFields[4].upPic.gameObject.transform.localPosition.y);
					ASRef.instance.MiddleSpriteLight.gameObject.transform.localPosition = new Vector3(this.singleFields[4].upPic.gameObject.transform.localPosition.x, this.singleFields[4].upPic.gameObject.transform.localPosition.y);
					ASRef.instance.AnimationFrameSP5.transform.localPosition = new Vector3(this.singleFields[4].upPic.gameObject.transform.localPosition.x, this.singleFields[4].upPic.gameObject.transform.localPosition.y);
					GameNetworkMgr.Current.Transmit(new byte[]
					{
						24
					});
					if (Game21Center.m_bTestMod)
					{
						Game21Center.instance.EventRecivePacket(new byte[]
						{
							24,
							1,
							0,
							42,
							64
						});
					}
				}
				else
				{
					// Invoke works by method name, so renaming TheFrameNowStop silently breaks
					// this.
					this.Invoke("TheFrameNowStop", 0.5f);
				}
				this.theStop = false;
			}
			// The tenth stop comes from frame 4 being restarted in EventEveryActionFun. It starts
			// the fade and ends the round after 0.8 s.
			if (this.stopCount == 10)
			{
				this.alphaSw = true;
				this.Invoke("TheFrameNowStop", 0.8f);
				Game21Center.instance.ActionToTn.Stop();
			}
		}

		private void EventOverFrameFun(string frameName)
		{
			// The bonus starts only when flag1 is positive and it is not already running. This
			// keeps repeated frame-over callbacks from restarting it.
			if (Game21Center.instance.ActionBouns.flag1 > 0L)
			{
				if (!Game21Center.instance.ActionBouns.theBegin)
				{
					for (int i = 0; i < 8; i++)
					{
						if (this.lines[i] == 1)
						{
							ASRef.instance.BingoLine[i].SetActive(true);
						}
					}
					Game21Center.instance.BounsState = 100;
					Game21Center.instance.iWaitToBonusTick = 0;
					Game21Center.instance.ActionBouns.GettingStar();
				}
			}
		}

		private void EventPlaySoundFun(string frameName)
		{
			// The stop sound plays only while theStop is true. The ninth stop clears it.
			if (this.theStop)
			{
				Game21Center.instance.stopSound(SOUND_TYPE.ROLL_START);
				Game21Center.instance.PlaySound(SOUND_TYPE.ROLL_STOP, false);
			}
		}

		private void EventEveryActionFun(AS2DAnimationTime obj, int frameIndex)
		{
			// On frame 15 of the overlay animation, frame 4 is respun with a short auto-stop and
			// its sp as the first argument, producing the tenth stop.
			if (frameIndex == 15)
			{
				int start = UnityEngine.Random.Range(0, this.textureNames.Length - 3);
				this.singleFields[4].gameObject.SetActive(true);
				this.singleFields[4].autoStopTick = 30;
				this.singleFields[4].Begin(this.singleFields[4].sp, start);
			}
		}

		public void EventEffectOver(ASStarShine obj)
		{
			ASRef.instance.MiddleSpriteDown.gameObject.SetActive(false);
			ASRef.instance.MiddleSpriteLight.SetActive(false);
			ASRef.instance.AnimationFrameSP5.SetActive(true);
			ASRef.instance.AnimationFrameSP5.GetComponent<AS2DAnimationTime>().Play(true);
		}

		/// <summary>
		/// This must precede a mode 2 Play, because TheTurn reads allDestination. last indexes
		/// textureNames and altasAnimation. For a special middle result it also indexes LightName
		/// at last - 10, so last = 12 reads LightName[2].
		/// </summary>
		public void SetFinalFrame(int index, int last, int addSP = -1)
		{
			this.allDestination[index] = last;
			this.singleFields[index].sp = addSP;
			this.singleFields[index].SetLastIndex = last;
			if (index == 4)
			{
				if (last > 9)
				{
					ASRef.instance.MiddleSpriteDown.spriteName = this.textureNames[last];
					ASRef.instance.MiddleSpriteLight.GetComponent<UISprite>().spriteName = this.LightName[last - 10];
				}
			}
			// A special middle result animates on the shared overlay and hides AnimationFrame[4].
			// Any other result uses the frame's own animation.
			if (index == 4 && last > 9)
			{
				ASRef.instance.AnimationFrameSP5.GetComponent<AS2DAnimationTime>().SetNewAnimation(this.altasAnimation[last], this.altasAnimation[last].spriteList[0].name, 15, 1);
				ASRef.instance.AnimationFrame[4].gameObject.SetActive(false);
			}
			else
			{
				this.singleFields[index].theAnimation.SetNewAnimation(this.altasAnimation[last], this.altasAnimation[last].spriteList[0].name, 15, 1);
			}
		}

		public void Play(int type)
		{
			// Resetting counter and step lets the next Update start mode 2 from frame 0.
			this.counter = 0;
			this.step = 0;
			this.animateType = type;
			Game21Center.instance.PlaySound(SOUND_TYPE.ROLL_START, true);
		}

		public void stopLine(int line)
		{
			// Line n stops frames n-1, n+2 and n+5. Any other value stops nothing.
			if (line == 1)
			{
				this.singleFields[0].Stop();
				this.singleFields[3].Stop();
				this.singleFields[6].Stop();
			}
			else if (line == 2)
			{
				this.singleFields[1].Stop();
				this.singleFields[4].Stop();
				this.singleFields[7].Stop();
			}
			else if (line == 3)
			{
				this.singleFields[2].Stop();
				this.singleFields[5].Stop();
				this.singleFields[8].Stop();
			}
		}

		private void TheFrameNowStop()
		{
			// Both stop paths can schedule this method, so pending calls are cancelled and
			// EventOver fires once per call.
			CancelInvoke("TheFrameNowStop");
			EventOver?.Invoke(true);
		}

		private void Update()
		{
			TheTurn();
			AlphaUpdate();
		}

		private void AlphaUpdate()
		{
			if (this.alphaSw)
			{
				UISprite overlaySprite = ASRef.instance.AnimationFrameSP5.GetComponent<UISprite>();
				// Alpha drops by 2.5 per second, so the fade from 1 takes about 0.4 s. Once alpha
				// falls below zero it is restored and the overlay is hidden, so the next fade
				// starts from full.
				this.alphaValue -= Time.deltaTime * 2.5f;
				if (this.alphaValue < 0f)
				{
					this.alphaValue = 1f;
					this.alphaSw = false;
					overlaySprite.alpha = 1f;
					ASRef.instance.AnimationFrameSP5.SetActive(false);
					this.singleFields[4].theAnimation.SetNewAnimation(this.altasAnimation[this.singleFields[4].sp], this.altasAnimation[this.singleFields[4].sp].spriteList[0].name, 15, 1);
				}
				else
				{
					overlaySprite.alpha = this.alphaValue;
				}
			}
		}

		private void TheTurn()
		{
			if (this.animateType != 0)
			{
				if (this.animateType == 1)
				{
					this.step = 0;
					while (this.step < this.singleFields.Length)
					{
						// Without auto bet, the stops are staggered as 110, 125, … 230 for frames
						// 0..8. With auto bet, all nine frames stop together at 110.
						if (!ASRef.instance.gameControlMgr.IsAutoBet(false))
						{
							this.singleFields[this.step].autoStopTick = 110 + 15 * this.step;
						}
						else
						{
							this.singleFields[this.step].autoStopTick = 110;
						}
						this.singleFields[this.step].topSpeed = 40f;
						this.singleFields[this.step].Begin();
						this.step++;
					}
					this.animateType = 0;
				}
                else if(this.animateType == 2)
                {
					// A frame starts only on even counter values, so the nine frames start over 17
					// Updates (counter 0 to 16).
					if (this.counter%2 == 0)
                    {
						this.singleFields[this.step].autoStopTick = 120;
						this.singleFields[this.step].topSpeed = 50f;
						this.singleFields[this.step].Begin(this.allDestination[this.step]);
						this.step++;
						if (this.step== this.singleFields.Length)
                        {
							this.animateType = 0;
						}
					}
					this.counter++;
                }
			}
		}

		public void Release()
		{
			// Unity's bool conversion is false for a destroyed object, so no sound call is made
			// during teardown.
			if (Game21Center.instance)
			{
				Game21Center.instance.stopSound(SOUND_TYPE.ROLL_START);
			}
			// Each removal uses the same method and target as init, so it matches the delegate
			// added there.
			for (int i = 0; i < this.singleFields.Length; i++)
			{
				this.singleFields[i].EventStop -= new Action<string>(this.EventStopFrameFun);
				this.singleFields[i].EventOver -= new Action<string>(this.EventOverFrameFun);
				this.singleFields[i].EventPlaySound -= new Action<string>(this.EventPlaySoundFun);
			}
			ASRef.instance.AnimationFrameSP5.GetComponent<AS2DAnimationTime>().EventEveryAction -= new Action<AS2DAnimationTime, int>(this.EventEveryActionFun);
		}
	}
}

/*
 * Drives two egg-grabbing displays, an official one and an unofficial one, from incoming byte
 * packets. OnReceiveData reads a type byte and passes the buffer to one of two handlers. Each
 * handler reads a global-state byte: 1 carries an instruction that advances that side's State
 * (None, NotifyReady1, NotifyReady2, WaitClick), and 2 carries a result that moves WaitResult to
 * ShowResult and plays the crack and envelope animations. Clicking an egg in WaitClick sends a
 * request and sets WaitResult. Unofficial packets are cached per chat channel and replayed when
 * the channel changes. A result envelope can share a screenshot to the chat room or to another
 * app.
 */
namespace Activity
{
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;

	using UnityEngine;
	using UniRx;

	using Utility;

	public class GrabEggActivity : MonoBehaviour
	{
		[SerializeField] private Egg officialEgg;
		[SerializeField] private Egg unofficialEgg;
		[SerializeField] private Egg fakeEgg;
		[SerializeField] private Envelope officialEnvelope;
		[SerializeField] private Envelope unofficialEnvelope;

		/// <summary>
		/// Set only once the channel manager is found and subscribed, so InitChannelCallback
		/// subscribes at most once.
		/// </summary>
		private bool mInitChannelCallback;
		/// <summary>
		/// Latest channel name reported by the channel manager; it stays empty until the
		/// subscription is made.
		/// </summary>
		private string mCurrentChannel = string.Empty;

		private static readonly string ScreenShotFileName = "ScreenShot_EggActicity.png";

		/// <summary>
		/// Reset to false on each new result, so the first share captures the screen and later
		/// shares of the same result reuse the saved file.
		/// </summary>
		private bool mTakenScreenShot;

		/// <summary>
		/// Non-null while a share coroutine runs; while it is set, closing an envelope and starting
		/// another share are both ignored.
		/// </summary>
		private Coroutine mShareScreenShotTask;
		/// <summary>
		/// Text sent with an app share; it is set for each new result and cleared when a result
		/// envelope is closed.
		/// </summary>
		private string mSharedMessage = string.Empty;

		private State mOfficialState;
		private State mUnofficialState;

		/// <summary>
		/// Last active unofficial packet for each channel name, stored with its read position
		/// already advanced; OnEnterChannel rewinds it to replay it.
		/// </summary>
		private Dictionary<string, ByteArray> mCachedUnofficialData = new Dictionary<string, ByteArray>();

		private System.IDisposable mChannelChangedSubs;
		private System.IDisposable mUploadImageSubs;

		/// <summary>
		/// The packet type sits at byte offset 2. Type 1 goes to the official handler and type 2 to
		/// the unofficial one; any other type is ignored. The method returns true in every case.
		/// </summary>
		public bool OnReceiveData(ref byte[] data)
		{
			ByteArray buffer = new ByteArray(data);
			buffer.position = 2;

			var type = buffer.readInt(1);
			if (type == 1)
			{
				OnReceiveOfficeActivityData(buffer);
			}
			else if (type == 2)
			{
				OnReceiveUnofficialyData(buffer);
			}

			return true;
		}

		private void OnReceiveOfficeActivityData(ByteArray buffer)
		{
			// A global state of 1 carries a round instruction and 2 carries a result. If it is 1,
			// a finished result still on screen is closed first, so the new round starts from
			// None.
			var golbalState = buffer.readInt(1);
			if (golbalState == 1)
			{
				var instructions = buffer.readInt(1);

				// Instructions only move the state forward and may skip steps. For example, 99
				// arriving in None respawns the egg and goes straight to WaitClick, while 1
				// arriving in NotifyReady2 does nothing.
				switch (instructions)
				{
					case 1:
						if (mOfficialState == State.ShowResult)
						{
							mOfficialState = State.None;
							Close(officialEgg, officialEnvelope);
						}

						if (mOfficialState == State.None)
						{
							RespawnEgg(officialEgg);

							mOfficialState = State.NotifyReady1;
							officialEgg.ChangeState(Egg.State.Start);
						}
						break;
					case 2:
					case 3:
					case 4:
						if (mOfficialState == State.ShowResult)
						{
							mOfficialState = State.None;
							Close(officialEgg, officialEnvelope);
						}

						if (mOfficialState == State.None || mOfficialState == State.NotifyReady1)
						{
							if (mOfficialState == State.None)
							{
								RespawnEgg(officialEgg);
							}

							mOfficialState = State.NotifyReady2;
							officialEgg.ChangeState(Egg.State.SlightlyCrack);
						}
						break;
					case 99:
						if (mOfficialState == State.ShowResult)
						{
							mOfficialState = State.None;
							Close(officialEgg, officialEnvelope);
						}

						if (mOfficialState == State.None || mOfficialState == State.NotifyReady1 || mOfficialState == State.NotifyReady2)
						{
							if (mOfficialState == State.None)
							{
								RespawnEgg(officialEgg);
							}

							mOfficialState = State.WaitClick;
							officialEgg.ChangeState(Egg.State.SeriouslyCrack);
						}
						break;
					case 100:
						// Cancel hides the egg in any round state before ShowResult; a result
						// already shown stays until the user closes it.
						if (mOfficialState == State.NotifyReady1 || mOfficialState == State.NotifyReady2 || mOfficialState == State.WaitClick || mOfficialState == State.WaitResult)
						{
							mOfficialState = State.None;
							Close(officialEgg, officialEnvelope);
						}
						break;
				}
			}
			else if (golbalState == 2)
			{
				// A result is applied only after this side's egg was clicked, so unrequested
				// results are dropped.
				if (mOfficialState == State.WaitResult)
				{
					var isWin = (buffer.readInt(1) == 1);
					// The four-byte amount follows only on a win; a loss reads no further bytes
					// and shows 0.
					int money = isWin ? buffer.readInt(4) : 0;

					mTakenScreenShot = false;
					mSharedMessage = RentetiaUtility.GetSystemMsg(isWin ? 50025 : 50026);

					mOfficialState = State.ShowResult;

					officialEnvelope.SetResult(money);

					// The fake egg is visible during the crack; OnStartCrack swaps it for the
					// envelope and starts the envelope animation.
					NGUITools.SetActive(fakeEgg.gameObject, true);

					unofficialEgg.SpringAppositePosition(10);
					officialEgg.CrackPosition = new Vector3(405, 140);
					officialEgg.OnStartCrack = () =>
					{
						NGUITools.SetActive(fakeEgg.gameObject, false);
						NGUITools.SetActive(officialEnvelope.gameObject, true);
						officialEnvelope.ChangeState(Envelope.State.Start);
					};

					officialEgg.ChangeState(Egg.State.CompletelyCrack);
				}
			}
		}

		private void OnReceiveUnofficialyData(ByteArray buffer)
        {
			// The channel subscription is set up lazily on the first unofficial packet and retried
			// on each later one until it succeeds.
			InitChannelCallback();

			var golbalState = buffer.readInt(1);
			if (golbalState == 1)
			{
				var instructions = buffer.readInt(1);
				// The two-byte value is used as the length of the comma-separated group string
				// that follows. Field 0 is the organizer and field 3 is the channel name.
				var groupID = buffer.readInt(2);

				var groupInfo = buffer.readString(groupID).Split(',');
				var organizer = groupInfo[0];
				var channelName = groupInfo[3];

				// Cache rule: instruction 100 removes a channel's entry, and any other instruction
				// stores or replaces it. For example, instructions 1 then 99 on one channel leave
				// the 99 packet cached.
				if (mCachedUnofficialData.ContainsKey(channelName))
				{
					if (instructions == 100)
					{
						mCachedUnofficialData.Remove(channelName);
					}
					else
					{
						mCachedUnofficialData[channelName] = buffer;
					}
				}
				else
				{
					if (instructions != 100)
					{
						mCachedUnofficialData.Add(channelName, buffer);
					}
				}

				// The packet is applied when it has no channel name or when it matches the
				// non-empty current channel; packets for other channels only update the cache.
				if (string.IsNullOrEmpty(channelName) || (!string.IsNullOrEmpty(mCurrentChannel) && mCurrentChannel == channelName))
				{
					switch (instructions)
					{
						case 1:
							if (mUnofficialState == State.ShowResult)
							{
								mUnofficialState = State.None;
								Close(unofficialEgg, unofficialEnvelope);
							}

							if (mUnofficialState == State.None)
							{
								RespawnEgg(unofficialEgg, organizer);

								mUnofficialState = State.NotifyReady1;
								unofficialEgg.ChangeState(Egg.State.Start);
								unofficialEgg.SpringAppositePosition(10);
							}
							break;
						case 2:
						case 3:
						case 4:
							if (mUnofficialState == State.ShowResult)
							{
								mUnofficialState = State.None;
								Close(unofficialEgg, unofficialEnvelope);
							}

							if (mUnofficialState == State.None || mUnofficialState == State.NotifyReady1)
							{
								if (mUnofficialState == State.None)
								{
									RespawnEgg(unofficialEgg, organizer);
								}

								mUnofficialState = State.NotifyReady2;
								unofficialEgg.ChangeState(Egg.State.SlightlyCrack);
							}
							break;
						case 99:
							if (mUnofficialState == State.ShowResult)
							{
								mUnofficialState = State.None;
								Close(unofficialEgg, unofficialEnvelope);
							}

							if (mUnofficialState == State.None || mUnofficialState == State.NotifyReady1 || mUnofficialState == State.NotifyReady2)
							{
								if (mUnofficialState == State.None)
								{
									RespawnEgg(unofficialEgg, organizer);
								}

								mUnofficialState = State.WaitClick;
								unofficialEgg.ChangeState(Egg.State.SeriouslyCrack);
							}
							break;
						case 100:
							if (mUnofficialState == State.NotifyReady1 || mUnofficialState == State.NotifyReady2 || mUnofficialState == State.WaitClick || mUnofficialState == State.WaitResult)
							{
								mUnofficialState = State.None;
								Close(unofficialEgg, unofficialEnvelope);
							}
							break;
					}
				}
			}
			else if (golbalState == 2)
			{
				// Unlike the official result, the unofficial result always carries the amount,
				// followed by the group string that supplies the organizer name.
				if (mUnofficialState == State.WaitResult)
				{
					var isWin = (buffer.readInt(1) == 1);
					int money = buffer.readInt(4);

					var groupID = buffer.readInt(2);
					var groupInfo = buffer.readString(groupID).Split(',');
					var organizer = groupInfo[0];

					mTakenScreenShot = false;
					mSharedMessage = RentetiaUtility.GetSystemMsg(isWin ? 50025 : 50026);

					mUnofficialState = State.ShowResult;

					// The crack plays at once, and the win or lose envelope appears 0.4 seconds
					// later.
					StartCoroutine(ShowUnofficialResult(isWin, organizer, money));
				}
			}
		}

		/// <summary>
		/// Nothing is subscribed if XMain is destroyed or no channel manager exists yet; the flag
		/// stays false, so the next packet tries again.
		/// </summary>
		private void InitChannelCallback()
		{
			if (!mInitChannelCallback)
			{
				if (!XMain.isDestroy)
				{
					var channel = Lobby.ChatRoom.GetChannelMgr();

					if (channel != null)
					{
						mCurrentChannel = channel.CurChannelName.Value;
						mChannelChangedSubs = channel.CurChannelName.Subscribe(OnEnterChannel);

						mInitChannelCallback = true;
					}
				}
			}
		}

		/// <summary>
		/// On a channel change, a cached packet for the new channel is replayed through the normal
		/// handler. Otherwise the unofficial egg is hidden, unless a packet without a channel name
		/// is cached or a result is pending.
		/// </summary>
		private void OnEnterChannel(string channelName)
		{
			mCurrentChannel = channelName;
			if (mCachedUnofficialData.ContainsKey(channelName))
			{
				ByteArray buffer = mCachedUnofficialData[channelName];
				// Offset 3 is the global-state byte right after the type byte. The replay runs the
				// cache logic again and stores the same buffer back.
				buffer.position = 3;

				OnReceiveUnofficialyData(buffer);
			}
			else
			{
				if (!mCachedUnofficialData.ContainsKey(string.Empty))
				{
					if (mUnofficialState != State.WaitResult)
					{
						Close(unofficialEgg, unofficialEnvelope);
						mUnofficialState = State.None;
					}
				}
			}
		}

		private IEnumerator ShowUnofficialResult(bool isWin, string organizer, int money)
		{
			// The egg cracks where it currently stands rather than at a fixed point.
			unofficialEnvelope.SetResult(money, organizer);
			unofficialEgg.CrackPosition = unofficialEgg.transform.localPosition;
			unofficialEgg.ChangeState(Egg.State.CompletelyCrack);

			yield return new WaitForSeconds(0.4f);

			NGUITools.SetActive(unofficialEnvelope.gameObject, true);
			unofficialEnvelope.ChangeState(isWin ? Envelope.State.Win : Envelope.State.Lose);
		}

		/// <summary>
		/// Only an inactive egg is reset to (580, 210, 0); an egg that is already shown keeps its
		/// position. An organizer name is shown only when one is given.
		/// </summary>
		private void RespawnEgg(Egg egg, string organizer = null)
		{
			if (!NGUITools.GetActive(egg.gameObject))
			{
				NGUITools.SetActive(egg.gameObject, true);
				egg.transform.localPosition = new Vector3(580, 210, 0);
				egg.SpringAppositePosition(10);

				if (!string.IsNullOrEmpty(organizer))
				{
					egg.ShotOrganizer(organizer);
				}
			}
		}

		/// <summary>
		/// Only hides the views; callers set the matching State themselves.
		/// </summary>
		private void Close(Egg egg, Envelope envelope)
		{
			NGUITools.SetActive(egg.gameObject, false);
			NGUITools.SetActive(envelope.gameObject, false);
		}

		/// <summary>
		/// Both envelopes share the same share handlers, so the screenshot, the message and the
		/// share task are common to both sides.
		/// </summary>
		private void Awake()
		{
			officialEgg.OnClickEgg = OnClickOfficeEgg;
			officialEnvelope.OnClickClosed = OnClickCloseOfficial;
			officialEnvelope.OnClickSharedChatRoom = OnClickSharedChatRoom;
			officialEnvelope.OnClickSharedOtherApp = OnClickSharedOtherApp;

			unofficialEgg.OnClickEgg = OnClickUnofficialEgg;
			unofficialEnvelope.OnClickClosed = OnClickCloseUnofficial;
			unofficialEnvelope.OnClickSharedChatRoom = OnClickSharedChatRoom;
			unofficialEnvelope.OnClickSharedOtherApp = OnClickSharedOtherApp;
		}
		
		private void OnDestroy()
		{
			if (mChannelChangedSubs != null)
			{
				mChannelChangedSubs.Dispose();
				mChannelChangedSubs = null;
			}
			
			if (mUploadImageSubs != null)
			{
				mUploadImageSubs.Dispose();
				mUploadImageSubs = null;
			}
		}

		#region UI Callback - EggCallback

		/// <summary>
		/// The click is accepted only in WaitClick, and only while the unofficial side is neither
		/// awaiting nor showing a result, so one result is outstanding at a time. WaitResult is set
		/// before the send, so repeated clicks are ignored.
		/// </summary>
		private void OnClickOfficeEgg()
		{
			if (XMain.isDestroy)
				return;

			if (XMain.instance == null)
				return;

			if (mOfficialState != State.WaitClick)
				return;

			if (mUnofficialState == State.WaitResult)
				return;

			if (mUnofficialState == State.ShowResult)
				return;

			mOfficialState = State.WaitResult;

			// The official and unofficial requests differ only in their last byte.
			XMain.instance.send(new byte[] { 0, 169, 1 });
		}

		private void OnClickUnofficialEgg()
		{
			if (XMain.isDestroy)
				return;

			if (XMain.instance == null)
				return;

			if (mUnofficialState != State.WaitClick)
				return;

			if (mOfficialState == State.WaitResult)
				return;

			if (mOfficialState == State.ShowResult)
				return;

			mUnofficialState = State.WaitResult;
			XMain.instance.send(new byte[] { 0, 169, 2 });
		}

		#endregion

		#region UI Callback - EnvelopeCallback

		private void OnClickCloseOfficial()
		{
			// Closing works only once a result is shown and no share is running.
			if (mOfficialState == State.ShowResult)
			{
				if (mShareScreenShotTask == null)
				{
					mOfficialState = State.None;
					mSharedMessage = string.Empty;

					Close(officialEgg, officialEnvelope);
				}
			}
		}

		private void OnClickCloseUnofficial()
		{
			if (mUnofficialState == State.ShowResult)
			{
				if (mShareScreenShotTask == null)
				{
					mUnofficialState = State.None;
					mSharedMessage = string.Empty;

					Close(unofficialEgg, unofficialEnvelope);
				}
			}
		}

		private void OnClickSharedChatRoom()
		{
			if(mShareScreenShotTask == null)
            {
				ShareScreenShot(SharedTarget.ChatRoom);
			}
		}

		private void OnClickSharedOtherApp()
		{
			if (mShareScreenShotTask == null)
			{
				ShareScreenShot(SharedTarget.OtherApp);
			}
		}

		#endregion

		/// <summary>
		/// Stages of one round in order. Each side keeps its own value.
		/// </summary>
		private enum State
		{
			None,
			NotifyReady1,
			NotifyReady2,
			WaitClick,
			WaitResult,
			ShowResult,
		}

		private enum SharedTarget
		{
			ChatRoom,
			Facebook,
			OtherApp,
		}

		private void ShareScreenShot(SharedTarget target)
		{
			if (!XMain.isDestroy)
			{
				mShareScreenShotTask = StartCoroutine(DoSharegScreenShot(target));
			}
		}

		/// <summary>
		/// Waits one frame, captures the screen once per result, and then shares to the chosen
		/// target. If the capture fails or the file is missing, the task is cleared, the loading
		/// overlay is removed and an error box is shown.
		/// </summary>
		private IEnumerator DoSharegScreenShot(SharedTarget target)
		{
			yield return null;

			if (!mTakenScreenShot)
			{
				var taskResult = new CoroutineResult<bool>();
				yield return StartCoroutine(RentetiaUtility.StartCaptureScreen(ScreenShotFileName, taskResult));
				// The capture result is remembered, so a second share of the same result skips
				// capturing.
				mTakenScreenShot = taskResult.Value;
			}

			XMain.instance.ShowLoading(isLightMask: true);
			string screenShotFilePath = Path.Combine(Application.persistentDataPath, ScreenShotFileName);
			if (!mTakenScreenShot || ! File.Exists(screenShotFilePath))
			{
				mShareScreenShotTask = null;

				XMain.instance.DestroyLoading();
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);

				yield break;
			}

			if (target == SharedTarget.ChatRoom)
			{
				var texture = ReadTextureFromFile(screenShotFilePath);

				if (texture != null)
				{
					if (mUploadImageSubs == null)
					{
						// The texture is resized in place to a size computed from the 800 by 450
						// bounds before it is encoded and uploaded.
						int[] wh = TextureScale.getPicWidthAndHeigth(texture.width, texture.height, 800, 450);
						TextureScale.Bilinear(texture, wh[0], wh[1]);
						string playerName = Lobby.BasicInfo.playerName;
						
						// The upload result is sent as a custom sticker when a chat target is
						// available, and the chat-room share button is then disabled on any
						// envelope showing a result. Both error and completion clear the
						// subscription and task, destroy the texture and remove the loading
						// overlay.
						mUploadImageSubs = StickerUtils.UploadImage(playerName, 8, texture, texture.EncodeToPNG())
							.Subscribe(x =>
							{
								try
								{
									var messageSender = Lobby.ChatRoom.GetMessageSender<Lobby.CustomStickerMessageSender>();
									string fileName = StickerUtils.TryRemoveFileExtension(x.fileName);
									if (messageSender.IsTargetAvailable())
									{
										messageSender.SendCustomSticker(fileName);
										UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50023), null, null, MsgBoxType.MsgBoxType_Ok);

										if (mOfficialState == State.ShowResult)
										{
											officialEnvelope.SetButtonEnabled(Envelope.Button.SharedChatRoom, false);
										}

										if (mUnofficialState == State.ShowResult)
										{
											unofficialEnvelope.SetButtonEnabled(Envelope.Button.SharedChatRoom, false);
										}
									}
									else
									{
										UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);
									}
								}
								catch (System.Exception)
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}, e =>
							{
								UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);

								mUploadImageSubs = null;
								mShareScreenShotTask = null;
								Destroy(texture);
								XMain.instance.DestroyLoading();
							}, () =>
							{
								mUploadImageSubs = null;
								mShareScreenShotTask = null;
								Destroy(texture);
								XMain.instance.DestroyLoading();
							});
					}
				}
			}
			else if (target == SharedTarget.OtherApp)
			{
				// The app share returns right away, so the task and loading overlay are cleared in
				// the same frame.
				RentetiaUtility.ShareImageToApp(RentetiaUtility.GetSystemMsg(50095), screenShotFilePath, mSharedMessage);

				mShareScreenShotTask = null;
				XMain.instance.DestroyLoading();
			}
		}

		/// <summary>
		/// Starts from a 2×2 placeholder that LoadImage resizes to the file's image. If reading or
		/// loading throws, the texture is destroyed and null is returned.
		/// </summary>
		private Texture2D ReadTextureFromFile(string filePath)
		{
			Texture2D loadTexture = null;
			byte[] imageData = null;
			try
			{
				loadTexture = new Texture2D(2, 2);
				imageData = File.ReadAllBytes(filePath);
				loadTexture.LoadImage(imageData);
			}
			catch
			{
				if (loadTexture != null)
				{
					Destroy(loadTexture);
					loadTexture = null;
				}
			}

			return loadTexture;
		}
	}
}

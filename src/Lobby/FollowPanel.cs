/*
 * Manages six follow slots in the lobby, filling them one at a time from online friends or, when
 * none fits, from a random player supplied by the server, and keeping them current from incoming
 * network packets. GraphicUpdate runs a small state machine. A listen state dequeues a free slot
 * index into UnitTaskID, doTask counts calls until waitTiem and then runs autoAddProcess to send a
 * request, and setFollowPlayer fills the slot when recvFollowData reports success, passing through
 * doSuccess and doNextTask back to listening. The first six attempts form a startup phase tracked
 * by fristRequireCount and isFristListenEnd, and after it the wait grows from 2 to 16 calls.
 */
using Public;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;


namespace Lobby
{
	public class FollowPanel : MonoBehaviour
	{
		/// <summary>
		/// Its alpha is the panel's visibility: Display reads alpha &gt; 0 and SetDisplay writes 1
		/// or 0.
		/// </summary>
		public UIWidget wideget;
		public GameObject followPanel;
		public GameObject unit;
		/// <summary>
		/// Fixed array of six units built in Awake; each unit's ID equals its index, and an empty
		/// unitName text marks a free slot.
		/// </summary>
		private FollowUnit[] followUnits;
		/// <summary>
		/// Indices of free slots waiting to be filled; GraphicUpdate dequeues one into UnitTaskID,
		/// while deleteFollowPlayer and checkFristRequire enqueue freed ones.
		/// </summary>
		private Queue<int> queueWork;

		/// <summary>
		/// Slot that setFollowPlayer fills when a new followed player arrives.
		/// </summary>
		private int UnitTaskID;

		/// <summary>
		/// Calls counted in doTask; reset to 0 when it reaches waitTiem or when a slot is filled.
		/// </summary>
		[HideInInspector]
		public int timeCount;

		/// <summary>
		/// Number of GraphicUpdate calls between requests: 2 during startup, raised to 16 by
		/// waitTiemControl once startup ends.
		/// </summary>
		private int waitTiem = 2;

		/// <summary>
		/// Set while a follow request awaits its reply; addFollowPlayer refuses new requests while
		/// it is true.
		/// </summary>
		[HideInInspector]
		public bool isSendRequest;

		/// <summary>
		/// Becomes true once startup ends, when all slots are full or six attempts have been made;
		/// manual adds are refused before then.
		/// </summary>
		[HideInInspector]
		public bool isFristListenEnd;

		[HideInInspector]
		public FollowPanel.WorkType workType;

		private SimplePlayerData simplePlayerData;

		[HideInInspector]
		public List<SimplePlayerData> tempList = new List<SimplePlayerData>();

		/// <summary>
		/// Online friends eligible for auto-follow, rebuilt by getOnlineFriend on each attempt.
		/// </summary>
		private List<string> onlineFriendList;

		/// <summary>
		/// Names whose follow request failed or whose reported level was 0; they are removed from
		/// the auto-follow candidates.
		/// </summary>
		private List<string> failFollowFriendList;

		/// <summary>
		/// True when some eligible online friend is not yet followed, so autoAddProcess picks a
		/// friend instead of a random player.
		/// </summary>
		private bool isFollowNOTFriends;

		/// <summary>
		/// Limits retries after the server offers the local player: excludeSelf reruns
		/// autoAddProcess only while this is below 5.
		/// </summary>
		private int excludeSelfCount;

		private bool isFristAddFinishCheck;

		/// <summary>
		/// Startup attempt counter: runs 1 to 6 during startup, then checkFristRequire sets it to 7
		/// to mark startup as finished.
		/// </summary>
		private int fristRequireCount;

		/// <summary>
		/// True for a request started by addFollowPlayer, so a failure reply shows a message only
		/// when the user asked.
		/// </summary>
		private bool playerActionAdd;

		private DisplayBehaviour mDisplayBehavior;

		public DisplayBehaviour Behaviour
		{
			get
			{
				return this.mDisplayBehavior;
			}
			// Only a real change calls SetDisplayBehavior, so assigning the same value twice does
			// not subscribe a second handler.
			set
			{
				if (this.mDisplayBehavior != value)
				{
					this.SetDisplayBehavior(value);
				}
			}
		}

		/// <summary>
		/// Raised with the affected player name after recvFollowData handles a packet, unless it
		/// returned early.
		/// </summary>
		public Action<string> OnFollowChanged;

		/// <summary>
		/// Auto mode subscribes to loading changes and applies the current loading state at once;
		/// manual mode unsubscribes. The field is stored even when no Loading exists.
		/// </summary>
		protected void SetDisplayBehavior(DisplayBehaviour value)
		{
			this.mDisplayBehavior = value;
			Loading loading = this.GetLoading();
			if (loading == null)
			{
				return;
			}
			if (this.mDisplayBehavior == DisplayBehaviour.AutoDisplayAfterLoading)
			{
				loading.OnChanged += this.HandleOnLoadingChanged;
				this.HandleOnLoadingChanged(loading);
			}
			else if (this.mDisplayBehavior == DisplayBehaviour.ManualControl)
			{
				loading.OnChanged -= this.HandleOnLoadingChanged;
			}
		}

		private Loading GetLoading()
		{
			// Returns null once the main object is destroyed, so callers skip the loading screen.
			if (XMain.isDestroy)
			{
				return null;
			}
			return XMain.instance._loading;
		}

		private void HandleOnLoadingChanged(Loading loading)
		{
			// The panel shows unless the loading screen is both showing and full-screen; force
			// bypasses the manual-control guard in SetDisplay.
			if (!loading.IsShowing || !loading.IsFullScreen)
			{
				this.SetDisplay(true, true);
			}
			else
			{
				this.SetDisplay(false, true);
			}
		}

		private void Awake()
		{
			// Units are created as children of followPanel from the unit prefab; slots 0-2 form a
			// left column and slots 3-5 a right column at the same three heights.
			this.followUnits = new FollowUnit[6];
			for (int i = 0; i < this.followUnits.Length; i++)
			{
				this.followUnits[i] = NGUITools.AddChild(this.followPanel, this.unit).GetComponent<FollowUnit>();
				this.followUnits[i].ID = i;
			}
			this.followUnits[0].transform.localPosition = new Vector3(1f, -86f);
			this.followUnits[1].transform.localPosition = new Vector3(1f, -270f);
			this.followUnits[2].transform.localPosition = new Vector3(1f, -456f);
			this.followUnits[3].transform.localPosition = new Vector3(1169f, -86f);
			this.followUnits[4].transform.localPosition = new Vector3(1169f, -270f);
			this.followUnits[5].transform.localPosition = new Vector3(1169f, -456f);
			this.onlineFriendList = new List<string>();
			this.failFollowFriendList = new List<string>();
			this.queueWork = new Queue<int>();
			// All six slots start free, and the panel starts in doListen so the first tick claims
			// slot 0.
			for (int j = 0; j < 6; j++)
			{
				this.queueWork.Enqueue(j);
			}
			this.workType = FollowPanel.WorkType.doListen;
			// mDisplayBehavior defaults to AutoDisplayAfterLoading as the enum's first value, so
			// by default this subscribes to the loading screen.
			if (this.mDisplayBehavior == DisplayBehaviour.AutoDisplayAfterLoading)
			{
				this.SetDisplayBehavior(FollowPanel.DisplayBehaviour.AutoDisplayAfterLoading);
			}
		}

		/// <summary>
		/// Unsubscribes so the loading screen no longer calls into this panel after it is
		/// destroyed.
		/// </summary>
		private void OnDestroy()
		{
			Loading loading = this.GetLoading();
			if (loading != null)
			{
				loading.OnChanged -= this.HandleOnLoadingChanged;
			}
		}

		/// <summary>
		/// Each call advances at most one state. Example with waitTiem 2: doListen dequeues slot 0,
		/// then doTask counts to 1, then to 2, resets the count and sends a request on that second
		/// call.
		/// </summary>
		public void GraphicUpdate()
		{
			if (this.queueWork == null)
			{
				return;
			}
			switch (this.workType)
			{
			case FollowPanel.WorkType.doFristListen:
				if (this.queueWork.Count > 0)
				{
					// After startup the counter is 7, so no slot is dequeued here and UnitTaskID
					// keeps its previous value.
					if (this.fristRequireCount != 7)
					{
						this.UnitTaskID = this.queueWork.Dequeue();
					}
					this.workType = FollowPanel.WorkType.doTask;
				}
				break;
			case FollowPanel.WorkType.doListen:
				if (this.queueWork.Count > 0)
				{
					this.UnitTaskID = this.queueWork.Dequeue();
					this.workType = FollowPanel.WorkType.doTask;
				}
				break;
			case FollowPanel.WorkType.doTask:
				this.timeCount++;
				if (this.timeCount == this.waitTiem)
				{
					this.timeCount = 0;
					this.autoAddProcess();
				}
				break;
			// Set by setFollowPlayer after filling a slot; one extra tick passes before the next
			// phase is chosen.
			case FollowPanel.WorkType.doSuccess:
				this.workType = FollowPanel.WorkType.doNextTask;
				this.timeCount = 0;
				break;
			case FollowPanel.WorkType.doNextTask:
				// During startup the panel returns to first-listen and checkFristRequire ends
				// startup once the counter reaches 6; otherwise it goes back to plain listening.
				if (this.fristRequireCount < 7 && this.fristRequireCount != 7)
				{
					this.workType = FollowPanel.WorkType.doFristListen;
					this.checkFristRequire();
				}
				else
				{
					this.workType = FollowPanel.WorkType.doListen;
				}
				break;
			}
		}

		/// <summary>
		/// Linear search on the unit label text; returns null when no slot shows that name.
		/// </summary>
		public FollowUnit isFollowPlayerExist(string uName)
		{
			for (int i = 0; i < this.followUnits.Length; i++)
			{
				if (this.followUnits[i] != null && this.followUnits[i].unitName.text.Equals(uName))
				{
					return this.followUnits[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Any slot with empty label text counts as free.
		/// </summary>
		private bool isFull()
		{
			for (int i = 0; i < this.followUnits.Length; i++)
			{
				if (this.followUnits[i].unitName.text.Equals(string.Empty))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends a fixed request that carries no name; isSendRequest is set only when send reports
		/// success.
		/// </summary>
		public void addRandomFolowPlayer()
		{
			if (XMain.instance.send(new byte[]
			{
				0,
				121,
				2
			}))
			{
				this.isSendRequest = true;
			}
		}

		/// <summary>
		/// Checks run in order, and the first failure shows its system message and returns false.
		/// They reject a pending request or unfinished startup, the bracketed trial prefix, the
		/// player's own name, an already followed name, and then the case of no free slot while
		/// listening.
		/// </summary>
		public bool addFollowPlayer(string playerName)
		{
			if (!this.isFristListenEnd || this.isSendRequest)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21158), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return false;
			}
			// Only names longer than three characters are checked for the bracketed prefix and a
			// closing bracket.
			if (playerName.Length > 3)
			{
				string prefix = playerName.Substring(0, 3);
				string suffix = playerName[playerName.Length - 1].ToString();
				if (prefix.Equals("[試玩") && suffix.Equals("]"))
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21159), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					return false;
				}
			}
			if (BasicInfo.playerName.Equals(playerName))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21160), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return false;
			}
			for (int i = 0; i < 6; i++)
			{
				if (this.isFollowPlayerExist(playerName))
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21161), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					return false;
				}
			}
			// No queued slot while idle in doListen means every slot is taken.
			if (this.queueWork.Count == 0 && this.workType == FollowPanel.WorkType.doListen)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21162), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return false;
			}
			// Both flags are set before sending; the reply handled in recvFollowData or
			// setFollowPlayer clears them.
			this.isSendRequest = true;
			this.playerActionAdd = true;
			return XMain.instance.send(A.NetUtil.Concat(new byte[][]
			{
				new byte[]
				{
					0,
					121,
					1
				},
				A.NetUtil.GetBytes(playerName)
			}));
		}

		/// <summary>
		/// Sends the removal request and returns the slot ID to the free queue at once, without
		/// waiting for a reply.
		/// </summary>
		public void deleteFollowPlayer(int ID, string playerName)
		{
			XMain.instance.send(A.NetUtil.Concat(new byte[][]
			{
				new byte[]
				{
					0,
					121,
					0
				},
				A.NetUtil.GetBytes(playerName)
			}));
			this.queueWork.Enqueue(ID);
		}

		/// <summary>
		/// Used when the server offers the local player as a follow target. It sends a removal
		/// request for that name, clears the pending flag and retries autoAddProcess while
		/// excludeSelfCount is below 5.
		/// </summary>
		private void excludeSelf(string playerName)
		{
			if (playerName.Equals(BasicInfo.playerName))
			{
				XMain.instance.send(A.NetUtil.Concat(new byte[][]
				{
					new byte[]
					{
						0,
						121,
						0
					},
					A.NetUtil.GetBytes(playerName)
				}));
				this.isSendRequest = false;
				if (this.excludeSelfCount < 5)
				{
					this.excludeSelfCount++;
					this.autoAddProcess();
				}
			}
		}

		/// <summary>
		/// Reads gender from the chat room's player data; returns empty when the lobby, chat room
		/// or player is missing.
		/// </summary>
		public string getGender(string pName)
		{
			if (XMain.isDestroy)
			{
				return string.Empty;
			}
			if (XMain.instance.lobby == null)
			{
				return string.Empty;
			}
			if (XMain.instance.lobby.ChatRoom == null)
			{
				return string.Empty;
			}
			Player player = XMain.instance.lobby.ChatRoom.PlayerDataCenter.GetPlayer(pName);
			if (player != null)
			{
				return player.Gender;
			}
			return string.Empty;
		}

		/// <summary>
		/// An existing slot with that name is updated in place. A new name fills slot UnitTaskID
		/// only if money, rank and game room are not -1 and a gender is given; the state machine
		/// then moves to doSuccess and the request flags clear.
		/// </summary>
		public void setFollowPlayer(string name, long money, int a_rank, int gameRoom, string Gender)
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			if (name.Equals(BasicInfo.playerName))
			{
				this.excludeSelf(name);
				return;
			}
			FollowUnit followUnit = this.isFollowPlayerExist(name);
			if (followUnit != null)
			{
				followUnit.updateInfo(name, money, a_rank, gameRoom);
			}
			else
			{
				// Packets whose byte 2 is 13 pass an empty gender, so they can update a slot but
				// never add one.
				if (money == -1L || a_rank == -1 || gameRoom == -1 || string.IsNullOrEmpty(Gender))
				{
					return;
				}
				this.followUnits[this.UnitTaskID].addNewInfo(name, money, a_rank, gameRoom);
				this.followUnits[this.UnitTaskID].setGender(Gender);
				this.workType = FollowPanel.WorkType.doSuccess;
				this.timeCount = 0;
				this.isSendRequest = false;
				this.playerActionAdd = false;
			}
		}

		/// <summary>
		/// Dispatches on byteData[2] (1, 2, 10 or 13), with byteData[3] as a 1 or 0 result where
		/// used. Afterwards it refreshes the player-info buttons and raises OnFollowChanged with
		/// the parsed name, which stays empty if nothing was read.
		/// </summary>
		public bool recvFollowData(ref byte[] byteData)
		{
			string name = string.Empty;
			int length = byteData.Length;
			if (byteData[2] == 1)
			{
				if (byteData[3] == 1)
				{
					// Layout after the two leading bytes: one game-room byte, four skipped bytes,
					// an eight-byte money value, then player data read by ReadPlayer, which
					// advances offset.
					int offset = 4;
					int gameRoom = byteData[offset];
					offset++;
					offset += 4;
					long money = A.NetUtil.ReadLong(byteData, offset);
					offset += 8;
					int gender = -1;
					int a_rank = 0;
					string extraText = string.Empty;
					A.NetUtil.ReadPlayer(ref byteData, ref offset, ref gender, ref a_rank, ref name, ref extraText);
					this.setFollowPlayer(name, money, a_rank, gameRoom, gender.ToString());
				}
				else if (byteData[3] == 0)
				{
					// On failure the pending flag clears, a message appears only for
					// user-initiated adds, and the name is recorded so auto-follow skips it.
					this.isSendRequest = false;
					if (this.playerActionAdd)
					{
						UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21163), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						this.playerActionAdd = false;
					}
					int nameOffset = 4;
					// The name spans from byte 4 to the end of the packet.
					name = TextTool.safeGetUTF16String(byteData, nameOffset, length - nameOffset);
					if (!this.failFollowFriendList.Contains(name))
					{
						this.failFollowFriendList.Add(name);
					}
				}
			}
			else if (byteData[2] == 2)
			{
				// Uses the same layout as above, but first filters out already followed, self and
				// blocked names; those early returns skip the button refresh and OnFollowChanged.
				if (byteData[3] == 1)
				{
					int offset = 4;
					int gameRoom = byteData[offset];
					offset++;
					offset += 4;
					long money = A.NetUtil.ReadLong(byteData, offset);
					offset += 8;
					int gender = -1;
					int a_rank = 0;
					string extraText = string.Empty;
					A.NetUtil.ReadPlayer(ref byteData, ref offset, ref gender, ref a_rank, ref name, ref extraText);
					if (this.isFollowPlayerExist(name) != null)
					{
						return true;
					}
					if (name.Equals(BasicInfo.playerName))
					{
						this.excludeSelf(name);
						return true;
					}
					if (XMain.instance.lobby.IsBlockPlayer(name))
					{
						// A blocked name gets a removal request instead of a slot.
						XMain.instance.send(A.NetUtil.Concat(new byte[][]
						{
							new byte[]
							{
								0,
								121,
								0
							},
							A.NetUtil.GetBytes(name)
						}));
						return true;
					}
					this.setFollowPlayer(name, money, a_rank, gameRoom, gender.ToString());
				}
				else if (byteData[3] == 0)
				{
					this.isSendRequest = false;
				}
			}
			else if (byteData[2] == 10)
			{
				// The name runs from byte 3 to the end; the matching unit, if any, is told to stop
				// following.
				int stopOffset = 3;
				name = TextTool.safeGetUTF16String(byteData, stopOffset, length - stopOffset);
				FollowUnit followUnit = this.isFollowPlayerExist(name);
				if (followUnit != null)
				{
					followUnit.stopFollow();
				}
			}
			else if (byteData[2] == 13)
			{
				// Layout from byte 3: a game-room byte, a rank byte, four skipped bytes, an
				// eight-byte money value, then the name to the end.
				int updateOffset = 3;
				int gameRoom = byteData[updateOffset];
				updateOffset++;
				int a_rank = byteData[updateOffset];
				updateOffset++;
				updateOffset += 4;
				long money = A.NetUtil.ReadLong(byteData, updateOffset);
				updateOffset += 8;
				name = TextTool.safeGetUTF16String(byteData, updateOffset, length - updateOffset);
				if (!name.Equals(BasicInfo.playerName))
				{
					this.setFollowPlayer(name, money, a_rank, gameRoom, string.Empty);
				}
				// For the local player only the server game number is stored.
				if (name.Equals(BasicInfo.playerName))
				{
					BasicInfo.gameNoInServer = gameRoom;
				}
			}
			if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null)
			{
				XMain.instance.lobby.m_UIPlayerInfo.UpdateBtnStatus(name);
			}
			if (this.OnFollowChanged != null)
			{
				this.OnFollowChanged(name);
			}
			return true;
		}

		/// <summary>
		/// Parses a record starting at byte 3 and upserts it into tempList before doProcess acts on
		/// it. A first byte below 2 puts the level in the next three bytes and the name from byte
		/// 19; otherwise the level starts two bytes later and the name is the second tab-separated
		/// field of the text from byte 8.
		/// </summary>
		public void recvPlayerSimpleData(ref byte[] byteData)
		{
			int offset = 3;
			int mSex = byteData[offset];
			int level = 0;
			string mPlayerName = string.Empty;
			if (mSex < 2)
			{
				offset++;
				level = A.NetUtil.ToInt(byteData[offset], byteData[offset + 1], byteData[offset + 2]);
				mPlayerName = TextTool.safeGetUTF16String(byteData, 19, byteData.Length - 19);
			}
			else
			{
				if (mSex > 1)
				{
					offset += 2;
					level = A.NetUtil.ToInt(byteData[offset], byteData[offset + 1], byteData[offset + 2]);
					string[] parts = TextTool.safeGetUTF16String(byteData, 8, byteData.Length - 8).Split(new char[]
					{
						'\t'
					});
					mPlayerName = parts[1];
				}
			}
			if (this.isExistTempData(mPlayerName))
			{
				// Every entry with a matching name is updated.
				for (int i = 0; i < this.tempList.Count; i++)
				{
					if (this.tempList[i].playerName == mPlayerName)
					{
						this.tempList[i].setData(mPlayerName, level, mSex);
					}
				}
			}
			else
			{
				this.simplePlayerData = new SimplePlayerData();
				this.simplePlayerData.setData(mPlayerName, level, mSex);
				this.tempList.Add(this.simplePlayerData);
			}
			this.doProcess(mPlayerName);
		}

		/// <summary>
		/// Uses the last tempList entry for the name. An unfollowed player with level 0 is marked
		/// failed; a level above 0 removes the name from the failed list and sends a follow
		/// request. For a followed player only the slot's gender is refreshed.
		/// </summary>
		private void doProcess(string playerName)
		{
			int index = -1;
			for (int i = 0; i < this.tempList.Count; i++)
			{
				if (this.tempList[i].playerName == playerName)
				{
					index = i;
				}
			}
			string dataName = this.tempList[index].playerName;
			int level = this.tempList[index].level;
			int sex = this.tempList[index].sex;
			FollowUnit followUnit = this.isFollowPlayerExist(dataName);
			if (followUnit == null)
			{
				int count = this.failFollowFriendList.Count;
				if (level == 0)
				{
					bool isNew = true;
					for (int i = 0; i < count; i++)
					{
						if (this.failFollowFriendList[i] == dataName)
						{
							isNew = false;
						}
					}
					if (isNew)
					{
						this.failFollowFriendList.Add(dataName);
					}
				}
				else if (level > 0)
				{
					for (int j = 0; j < count; j++)
					{
						if (this.failFollowFriendList[j] == dataName)
						{
							this.failFollowFriendList.RemoveAt(j);
							break;
						}
					}
					XMain.instance.send(A.NetUtil.Concat(new byte[][]
					{
						new byte[]
						{
							0,
							121,
							1
						},
						A.NetUtil.GetBytes(dataName)
					}));
				}
			}
			else if (followUnit != null)
			{
				int unitID = followUnit.ID;
				this.followUnits[unitID].setGender(sex.ToString());
			}
		}

		public bool isExistTempData(string playerName)
		{
			for (int i = 0; i < this.tempList.Count; i++)
			{
				if (this.tempList[i].playerName == playerName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Acts only when the counter is exactly 6. If startup ended through waitTiemControl, every
		/// empty slot is queued for refilling; the counter then becomes 7, so this never runs
		/// again, and listening resumes.
		/// </summary>
		private void checkFristRequire()
		{
			if (this.fristRequireCount == 6)
			{
				if (this.isFristAddFinishCheck && this.isFristListenEnd)
				{
					for (int i = 0; i < 6; i++)
					{
						if (this.followUnits[i].unitName.text.Equals(string.Empty))
						{
							this.queueWork.Enqueue(i);
						}
					}
				}
				this.fristRequireCount = 7;
				this.isFristAddFinishCheck = false;
				this.workType = FollowPanel.WorkType.doListen;
			}
		}

		/// <summary>
		/// Each auto attempt during startup counts once. When the slots are full or six attempts
		/// are made, the wait becomes 16 calls and the free queue is cleared so checkFristRequire
		/// can rebuild it.
		/// </summary>
		private void waitTiemControl()
		{
			if (!this.isFristListenEnd)
			{
				this.fristRequireCount++;
				if (this.isFull() || this.fristRequireCount == 6)
				{
					this.timeCount = 0;
					this.waitTiem = 16;
					this.isFristListenEnd = true;
					this.isFristAddFinishCheck = true;
					this.queueWork.Clear();
				}
			}
		}

		/// <summary>
		/// Collects online friends whose gender is not "A" and drops failed names.
		/// isFollowNOTFriends becomes false only when fewer than six candidates remain and each is
		/// already followed, so an empty list (0 equals 0) also gives false.
		/// </summary>
		private void getOnlineFriend()
		{
			if (XMain.isDestroy)
			{
				return;
			}
			if (XMain.instance.lobby == null || XMain.instance.lobby.ChatRoom == null)
			{
				return;
			}
			this.isFollowNOTFriends = true;
			this.onlineFriendList.Clear();
			PlayerDataCenter playerDataCenter = XMain.instance.lobby.ChatRoom.PlayerDataCenter;
			int i = 0;
			int playerCount = playerDataCenter.PlayerCount;
			while (i < playerCount)
			{
				Player playerAt = playerDataCenter.GetPlayerAt(i);
				if (playerAt.Relationship.Value.IsFriend() && playerAt.Gender != "A")
				{
					this.onlineFriendList.Add(playerAt.Name);
				}
				i++;
			}
			for (int j = 0; j < this.failFollowFriendList.Count; j++)
			{
				for (int k = 0; k < this.onlineFriendList.Count; k++)
				{
					if (this.onlineFriendList[k] == this.failFollowFriendList[j])
					{
						this.onlineFriendList.RemoveAt(k);
					}
				}
			}
			if (this.onlineFriendList.Count < 6)
			{
				int followedCount = 0;
				for (int l = 0; l < this.onlineFriendList.Count; l++)
				{
					if (this.isFollowPlayerExist(this.onlineFriendList[l]))
					{
						followedCount++;
					}
				}
				if (this.onlineFriendList.Count == followedCount)
				{
					this.isFollowNOTFriends = false;
				}
				else
				{
					this.isFollowNOTFriends = true;
				}
			}
			else if (this.onlineFriendList.Count > 6)
			{
				this.isFollowNOTFriends = true;
			}
		}

		/// <summary>
		/// Runs startup bookkeeping and rebuilds candidates, then sends a follow request for a
		/// random unfollowed candidate, trying up to 100 random picks, and sends nothing if every
		/// pick is followed. When candidates are empty or all followed, it requests a random player
		/// instead.
		/// </summary>
		public void autoAddProcess()
		{
			if (XMain.isDestroy)
			{
				return;
			}
			if (XMain.instance.lobby == null || XMain.instance.lobby.ChatRoom == null)
			{
				return;
			}
			this.waitTiemControl();
			this.getOnlineFriend();
			if (XMain.instance.lobby.ChatRoom.PlayerDataCenter.GetFriendCount() > 0 && this.isFollowNOTFriends)
			{
				int index = UnityEngine.Random.Range(0, this.onlineFriendList.Count);
				for (int i = 0; i < 100; i++)
				{
					if (this.isFollowPlayerExist(this.onlineFriendList[index]))
					{
						index = UnityEngine.Random.Range(0, this.onlineFriendList.Count);
					}
					else
					{
						XMain.instance.send(A.NetUtil.Concat(new byte[][]
						{
							new byte[]
							{
								0,
								121,
								1
							},
							A.NetUtil.GetBytes(this.onlineFriendList[index])
						}));
						return;
					}
				}
			}
			else if (this.onlineFriendList.Count <= 0 || !this.isFollowNOTFriends)
			{
				this.addRandomFolowPlayer();
			}
		}

		/// <summary>
		/// Setting Display goes through the manual-control guard, so it has no effect in auto mode.
		/// </summary>
		public bool Display
		{
			get
			{
				return this.wideget.alpha > 0f;
			}
			set
			{
				this.SetDisplay(value, false);
			}
		}

		/// <summary>
		/// force lets the loading-screen handler change visibility in auto mode; the units are
		/// toggled together with the widget alpha.
		/// </summary>
		protected void SetDisplay(bool value, bool force)
		{
			if (this.mDisplayBehavior != DisplayBehaviour.ManualControl && !force)
			{
				return;
			}
			this.wideget.alpha = value ? 1 : 0;
			for (int i = 0; i < this.followUnits.Length; i++)
			{
				this.followUnits[i].setActive(value);
			}
		}

		/// <summary>
		/// States of the GraphicUpdate cycle: listen to claim a free slot, wait and send in doTask,
		/// then doSuccess and doNextTask after a slot fills.
		/// </summary>
		[HideInInspector]
		public enum WorkType
		{
			doFristListen,
			doListen,
			doTask,
			doSuccess,
			doNextTask
		}

		/// <summary>
		/// AutoDisplayAfterLoading, the default, ties visibility to the loading screen;
		/// ManualControl leaves it to Display.
		/// </summary>
		public enum DisplayBehaviour
		{
			AutoDisplayAfterLoading,
			ManualControl
		}
	}
}

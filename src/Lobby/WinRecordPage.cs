/*
 * Lists saved screenshots from the lobby's screenshot records in a scrolling panel, shows the
 * picked one in a texture, and lets the user share, delete or send it as a chat sticker.
 * addRecords fills two parallel lists, file names and descriptions, which repaintAsk reads by
 * index. onUnitClick loads the chosen file and moves the selection highlight. The pending upload
 * is held in mUploadImageSubs, so only one runs at a time, and it is disposed when the component
 * is disabled.
 */
namespace Lobby{
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UniRx;
using Utility;

public class WinRecordPage : MonoBehaviour, ScrolledPanelDataCenter
{
	public SliderPanel m_List;

	public UITexture image;

	private System.IDisposable mUploadImageSubs;
	private Texture2D tex;
	private Texture2D finalTex;

	private string selectFileName = string.Empty;

	private List<string> fileNameList = new List<string>();
	private List<string> fileDescList = new List<string>();
	/// <summary>
	/// Registers the page as the panel's data source and initialization callback, then fills the
	/// list.
	/// </summary>
	void Start()
	{
		m_List.m_DataCenter = this;
		m_List.m_OnInitialized += OnInitialized;
		addRecords();
	}

	/// <summary>
	/// Disposing the subscription drops a pending upload's callbacks once the page is hidden, and
	/// the loading indicator is removed with it.
	/// </summary>
	void OnDisable()
	{
		if (mUploadImageSubs != null) {
			XMain.instance.DestroyLoading ();
			mUploadImageSubs.Dispose ();
			mUploadImageSubs = null;
		}
	}

	public void repaintAsk(int dataIndex, GameObject displayer)
	{
		// Rows outside the data range are left as they are.
		if (dataIndex < 0 || dataIndex >= fileNameList.Count)
			return;

		// The row's name carries the file name, which onUnitClick appends to the folder path.
		displayer.name = fileNameList[dataIndex];
		displayer.GetComponentInChildren<UILabel>(true).text = fileDescList[dataIndex];
		displayer.GetComponentInChildren<UISprite>(true).enabled = fileNameList[dataIndex].Equals(selectFileName);
		// With nothing selected, painting row 0 selects it, so the newest screenshot shows first.
		if (string.IsNullOrEmpty(selectFileName) && dataIndex == 0)
		{
			onUnitClick(displayer);
		}
	}

	/// <summary>
	/// Handlers go on the row objects themselves; since repaintAsk renames rows, each click reads
	/// the row's current name.
	/// </summary>
	void OnInitialized()
	{
		var childCount = m_List.m_Container.transform.childCount;
		var container = m_List.m_Container.transform;
		GameObject child = null;
		for (int i = 0; i < childCount; i++)
		{
			child = container.GetChild(i).gameObject;
			if (child != null) UIEventListener.Get(child).onClick += onUnitClick;
		}
	}

	void onUnitClick(GameObject go)
	{
		var fileFullPath = XMain.instance.lobby.basicInfo.myFolderLocation + go.name;
		if (!File.Exists(fileFullPath))
			return;

		// One texture is reused across clicks, and LoadImage replaces its contents with the
		// decoded file.
		if (tex == null)
			tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(fileFullPath));
		image.mainTexture = tex;

		var childCount = m_List.m_Container.transform.childCount;
		var container = m_List.m_Container.transform;
		selectFileName = go.name;
		GameObject child = null;
		// Only the row whose name matches the selection shows its highlight sprite.
		for (int i = 0; i < childCount; i++)
		{
			child = container.GetChild(i).gameObject;
			child.GetComponentInChildren<UISprite>(true).enabled = child.name.Equals(selectFileName);
		}
	}

	void addRecords()
	{
		m_List.ClearItem();
		fileNameList.Clear();
		fileDescList.Clear();

		bool isAnyFileMissing = false;
		int idx;
		string[] contents;
		// Walks records from last to first, so the newest come first and RemoveAt never shifts an
		// index still to be visited.
		for (idx = XMain.instance.lobby.basicInfo.screenshotInfos.Count - 1; idx >= 0; idx--)
		{
			// A record holds a file name and a description joined by '@'; records without both
			// parts are skipped but kept.
			contents = XMain.instance.lobby.basicInfo.screenshotInfos[idx].Split('@');
			if (contents.Length < 2)
				continue;

			var fileFullPath = XMain.instance.lobby.basicInfo.myFolderLocation + contents[0];
			if (!File.Exists(fileFullPath))
			{
                XMain.instance.lobby.basicInfo.screenshotInfos.RemoveAt(idx);
                isAnyFileMissing = true;
				continue;
			}

			m_List.AddItem(false);
			fileNameList.Add(contents[0]);
			fileDescList.Add(contents[1]);
		}
		// The pruned list is saved only when an entry was removed.
		if (isAnyFileMissing)
			XMain.instance.lobby.basicInfo.saveScreenInfos2PlayerPref();
		m_List.ResizeContainer();
	}

	public void onClickShare()
	{
		var fileFullPath = XMain.instance.lobby.basicInfo.myFolderLocation + selectFileName;
		if (!File.Exists(fileFullPath))
			return;

		// The selected file is copied to a fixed path in persistent data, replacing any earlier
		// copy, before sharing.
		var sharingLocation = Application.persistentDataPath + "/DorleNexScreenshot.png";
		if (File.Exists(sharingLocation))
			File.Delete(sharingLocation);
		File.Copy(fileFullPath, sharingLocation);
		XMain.instance.lobby.basicInfo.onClickScreenshotShare(null);
	}

	public void onClickDelete()
	{
		try
		{
			var fileFullPath = XMain.instance.lobby.basicInfo.myFolderLocation + selectFileName;
			if (!File.Exists(fileFullPath))
				return;

			image.enabled = false;
			image.mainTexture = null;
			image.enabled = true;
			// Clearing the selection lets the rebuilt list auto-select its first row again.
			selectFileName = string.Empty;
			File.Delete(fileFullPath);
			BasicInfo.deleteImageFromGallery(fileFullPath);

			addRecords();
		} catch (Exception e)
		{
			Debug.LogWarning(e.Message);
		}
	}

	public void onClickChatSubmitBtn()
	{
		// Ignores clicks while an upload is in flight.
		if (mUploadImageSubs != null)
			return;

		Texture2D tex = image.mainTexture as Texture2D;
		if (tex == null)
			return;

		if (finalTex == null)
			finalTex = new Texture2D(2, 2);
		// The shown image is copied into finalTex through PNG, so the scaling below works on the
		// copy and not the displayed texture.
		finalTex.LoadImage(tex.EncodeToPNG());

		// Target size is derived from the source size and the 800 by 450 bounds.
		var contentSize = TextureScale.getPicWidthAndHeigth(finalTex.width, finalTex.height, 800, 450);
		var width = contentSize[0];
		var height = contentSize[1];
		TextureScale.Bilinear(finalTex, width, height);

		XMain.instance.ShowLoading();

		var playerName = BasicInfo.playerName;
		// On success the uploaded name, without extension, is sent as a sticker if the chat target
		// is available; otherwise, or on any exception, a message box is shown. Error and
		// completion both remove the loading indicator and reset mUploadImageSubs so another
		// upload can start.
		mUploadImageSubs = StickerUtils.UploadImage(playerName, (int)WsPhotoKind.Private, finalTex, finalTex.EncodeToPNG()).Subscribe((x =>
		{
			try
			{
				var sender = ChatRoom.GetMessageSender<CustomStickerMessageSender>();
				var sendStickerName = StickerUtils.TryRemoveFileExtension(x.fileName);
				if (sender.IsTargetAvailable())
				{
                    sender.SendCustomSticker(sendStickerName);
					XMain.instance.lobby.ChatRoom.Open();
				}
				else
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);
				}
			}catch(Exception)
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);
			}
		}),
		(e => {
			UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok);
			XMain.instance.DestroyLoading();
			mUploadImageSubs = null;
		}),
		( () => {
			XMain.instance.DestroyLoading();
			mUploadImageSubs = null;
		}));
	}
}
}

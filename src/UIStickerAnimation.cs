/*
 * Plays a sticker animation whose name is taken from the GameObject, loading it through
 * Public.BundleLoader and sharing each loaded template among all instances showing the same
 * sticker. The static resourceDict maps a template's UISpriteAnimation to the number of instances
 * using it: copyStatus adds one, OnDestroy removes one, and the template is destroyed at zero. The
 * static isLoading flag lets only one bundle load run at a time across all instances, and the
 * others poll again every 0.05 seconds until it clears.
 */
using System.Collections.Generic;
using UnityEngine;

// 裝即將被代替，要換成 wwwImage
[System.Obsolete("Deprecated")]
public class UIStickerAnimation : UISpriteAnimation
{
	public UISprite mySprite;
	public int useCount;
	// script 是否已初始化
	bool isStarted;
	// 此實例是否已計入資源使用次數
	bool hasResource;
	public int resourceCount;


	// 此動畫的名字
	string stickerName;
	// asset bundle 是否正在 loading
	static bool isLoading = false;
	/// <summary>
	/// resourceDict的Key是UIStickerAnimation資源的引用，目的爲了讓資源不會被Unity的gc給刪除(沒有引用會被刪除)，Value是使用this.useCount的次數
	/// </summary>
	static Dictionary<UISpriteAnimation, int> resourceDict = new Dictionary<UISpriteAnimation, int>();


	protected override void Start()
	{
		mSnap = false;	//Fixbug Sticker呈現像素化
	}


	void OnEnable()
	{
		// Runs once per instance, and only when the GameObject has a name, since that name is the
		// sticker to load.
		if (isStarted == true || string.IsNullOrEmpty(name) == true) return;
		isStarted = true;
		setStickerName(name);
	}

	void OnDestroy()
	{
		StickerMgr.Instance.RemoveSpriteAnimation(this);

		// An instance that never copied a template added nothing to the count, so it must not take
		// one away.
		if (string.IsNullOrEmpty(stickerName) || hasResource == false) return;
		//減少使用次數，如果使用次數=0，則刪除資源
		delResouceFromDict(stickerName);
	}

	void setStickerName(string a_stickerName)
	{
		stickerName = a_stickerName;
		LoadSticker();
	}


	GameObject getResouceFromDict(string a_strickerName)
	{
		foreach (KeyValuePair<UISpriteAnimation, int> kvp in resourceDict)
		{
			// A destroyed template compares equal to null under Unity's object equality, so stale
			// keys are skipped instead of being matched by name.
			if (kvp.Key == null)
				continue;
			if (kvp.Key.name.Equals(a_strickerName))
			{
				return kvp.Key.gameObject;
			}
		}
		return null;
	}

	void delResouceFromDict(string a_strickerName)
	{
		UISpriteAnimation key = null;
		foreach (KeyValuePair<UISpriteAnimation, int> kvp in resourceDict)
		{
			if (kvp.Key == null)	//刪除重複時 會刪到
				continue;
			if (kvp.Key.name.Equals(a_strickerName) == true)
			{
				key = kvp.Key;
				break;
			}
		}

		if (key == null) return;

		resourceDict[key]--;
		if (resourceDict[key] <= 0)
		{
			GameObject resource = key.gameObject;
			resourceDict.Remove(key);
			DestroyImmediate(resource);
		}
	}


	void LoadSticker()
	{
		if (isStarted == false)
		{
			// Invoke finds the method by its name string, so renaming LoadSticker breaks every
			// retry.
			Invoke("LoadSticker", 0.05f);
			return;
		}

		GameObject goRes = getResouceFromDict(stickerName);
		// A cached template with this name is reused, and copyStatus counts this instance, so no
		// new load starts.
		if (goRes != null && copyStatus(goRes) != null)
			return;

		if (isLoading == true)
		{
			Invoke("LoadSticker", 0.05f);
			return;
		}


		if (Public.BundleLoader.Create(stickerName, onStickerLoaded, false) == false)
		{
			Invoke("LoadSticker", 0.05f);
			return;
		}
		isLoading = true;
	}

	UISpriteAnimation copyStatus(GameObject go)
	{
		if (go == null)
			return null;
		UISpriteAnimation ani = go.GetComponent<UISpriteAnimation>();
		if (ani == null)
			return null;
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite == null)
			return null;

		if (mySprite == null)
			return null;

		loop = ani.loop;
		namePrefix = ani.namePrefix;
		framesPerSecond = ani.framesPerSecond;

		mySprite.atlas = sprite.atlas;
		mySprite.spriteName = sprite.spriteName;

		RebuildSpriteList();  //fixbug UISpriteAnimation 要重新建構動畫集

		Play();

		if (!resourceDict.ContainsKey(ani))	//有些stcker是預設在欄位中靜態產生好的，一開始選到這類圖片就沒辦法紀錄，所以這邊加上防錯
			resourceDict.Add(ani, 1);
		else
			resourceDict[ani]++;
		hasResource = true;

		return ani;

	}

	void onStickerLoaded(GameObject go)
	{
		if (go == null)
		{
			isLoading = false;
			return;
		}

		// Dropping the clone suffix lets getResouceFromDict find this template by sticker name
		// later.
		go.name = go.name.Replace("(Clone)", string.Empty);

		go.SetActive(false);

		if (copyStatus(go) == null)
			Destroy(go);

		isLoading = false;

	}
}

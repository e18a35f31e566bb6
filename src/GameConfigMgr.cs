/*
 * Loads a GameConfig from the bundled default TextAsset at Start, and from a remote JSON file each
 * time the Login scene loads. Every successful parse is published through the OnGameConfigChanged
 * reactive property. A subscription made in Start reacts to each published config: when the config
 * hides the version switch, it writes the config's default chat-room version into XMain's local
 * settings. OnDestroy removes the scene-load handler and disposes the subscription.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

using Newtonsoft.Json;
using Utility;

public class GameConfigMgr : MonoBehaviour
{
    public TextAsset mDefaultFile;

    /// <summary>
    /// 遊戲設定物件
    /// </summary>
    GameConfig mGameConfig;

    public ReactiveProperty<bool> OnShouldShowChatRoomVersionSwitchChanged = new ReactiveProperty<bool>();

    /// <summary>
    /// 監聽設定檔是否有所異動
    /// </summary>
    public ReactiveProperty<GameConfig> OnGameConfigChanged = new ReactiveProperty<GameConfig>();

    IDisposable mOnGameConfigChanged;

    void Start()
    {
        XMain.instance.OnLoadedScene += OnLoadedScene;

        // Subscribing before ReadDefaultFile lets the default file's config reach
        // OnGameConfigChange too; the property's initial null value, pushed on subscribe, is
        // ignored there.
        mOnGameConfigChanged = OnGameConfigChanged.Subscribe(OnGameConfigChange);

        ReadDefaultFile();
    }

    void OnLoadedScene(object sender, string sceneName)
    {
        // The comparison is ordinal and ignores case, so "login" also matches; other scenes leave
        // the current config alone.
        if (string.Equals("Login", sceneName, System.StringComparison.OrdinalIgnoreCase))
        {
            DownloadJson();
        }
    }

    void OnDestroy()
    {
        XMain.instance.OnLoadedScene -= OnLoadedScene;

        if (mOnGameConfigChanged != null)
        {
            mOnGameConfigChanged.Dispose();
            mOnGameConfigChanged = null;
        }
    }

    /// <summary>
    /// 讀取預設設定檔
    /// </summary>
    public void ReadDefaultFile()
    {
        if (mDefaultFile != null && !string.IsNullOrEmpty(mDefaultFile.text))
        {
            DeserializeJson(mDefaultFile.text);
        }
    }

    public void DownloadJson()
    {
        string url = string.Empty;
        string serverPath = "GameConfig.json";

        var betaDataDir = "PelnoBexBetaData_TW";
        var commonDataDir = "PelnoBexCommonData_TW";
        var betaRoute = betaDataDir + "/" + serverPath;
        var commonRoute = commonDataDir + "/" + serverPath;

        // The URL is the utility root followed by the common-data route, i.e. root +
        // "PelnoBexCommonData_TW/GameConfig.json".
        url = RentetiaUtility.root + commonRoute;

        var code = StartCoroutine(Download(url));
    }

    public void DownloadJson(string url)
    {
        StartCoroutine(Download(url));
    }

    IEnumerator Download(string url)
    {
        using (var www = new WWW(url))
        {
            yield return www;

            // This runs once the request has finished; whatever text arrived is handed over, and a
            // parse that throws leaves the current config unchanged.
            DeserializeJson(www.text);
        }
    }

    void DeserializeJson(string jsonContext)
    {
        try
        {
            // Both assignments happen only if deserialization succeeds, so a thrown exception
            // changes neither the field nor the published value.
            mGameConfig = JsonConvert.DeserializeObject<GameConfig>(jsonContext);
            OnGameConfigChanged.Value = mGameConfig;
        }
        catch
        {
        }
    }

    void OnGameConfigChange(GameConfig gameConfig)
    {
        if (gameConfig != null)
        {
            // Only a config that hides the switch overrides the stored setting; a config that
            // shows it leaves the current ChatRoomVersion untouched.
            if (!gameConfig.ShouldShowChatRoomVersionSwitch)
            {
                ChangeChatRoomVersion(gameConfig.DefaultChatRoomVersion);
            }
        }
    }

    /// <summary>
    /// 修改聊天室版本
    /// </summary>
    /// <param name="version"></param>
    void ChangeChatRoomVersion(int version)
    {
        var settings = XMain.instance.localSetting;
        settings.ChatRoomVersion = version;
    }
}

/*
 * Runs one game's two screens, the machine selector and the game itself, and routes server packets
 * between them. Start configures both children, registers NetworkHandle and initialises the
 * network with the game ID, or with the mix service ID if the game belongs to a mix table. For mix
 * games TxMixGameLogin keeps sending login packets until a type 7 reply cancels it or it times
 * out. Login, logout, unlimit-bet and jackpot packets switch the screens, set the static flags and
 * forward data. OnDestroy resets those static flags and unregisters the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Public;
using Utility;
using Lobby;
using UnityEngine;

public class GameFramework : MonoBehaviour
{
    public enum enuMachineType
    {
        OldMachine,
        SingleMachine,
        MultiRatioMachine
    }

    public GameInstance gameInstance;
    public MachineSelector machineSelector;

    public byte gameID;

    public string gameName = "遊戲名稱";
    public string gameType = "Slot遊戲";

    public int seatQuantity;

    public UIAtlas seatTexture;

    public UIJackpotMgr m_JPMgr;

    public enuMachineType MachineType = enuMachineType.OldMachine;

    /// <summary>
    /// Counts TxMixGameLogin calls since Start reset it to zero; the sixth call ends the retries.
    /// </summary>
    private int m_iTimer = 0;     //混合機台登入時間

    private void Start()
    {
        // The selector must be configured before both children set up communication. The selector
        // is then shown first.
        GameEntry.Type Gametype = GameSelect.GetGameType(gameID);
        bool isGold = GameSelect.HasSilverMode(gameID);
        machineSelector.setupMachineFormate(gameID, gameName, seatQuantity, Gametype, seatTexture, MachineType, isGold);
        machineSelector.setupCommunication();
        gameInstance.setupCommunication();
        // The game is shown by OnGoldResoureLoadingEnd once its control manager reports that
        // resources have finished loading. Without a CGameControlMgr child, nothing is subscribed.
        var Control = gameInstance.GetComponentInChildren<CGameControlMgr>();
        if (Control != null)
            Control.OnResourceLoadingEnd += OnGoldResoureLoadingEnd;
        changeToMachineSelector();
        // The packet handler is added before InitData is called.
        GameNetworkMgr.OnRcvNetworkData.Add(new GameNetworkMgr.RcvNetworkData(NetworkHandle));

        int ServiceID = FindMixGameServiceID(gameID);//找尋該遊戲是否為混合，並回傳相對的ServiceID
        if (ServiceID == -1)
        {
            GameNetworkMgr.InitData(gameID);
        }
        else
        {
            GameNetworkMgr.InitData(ServiceID);
            m_iTimer = 0;
            // First call after 0.5 s, then every second. With five sends allowed, the timeout path
            // runs on the sixth call, about 5.5 s after Start.
            InvokeRepeating("TxMixGameLogin", 0.5f, 1.0f);//混合定時傳送登入服務，GameID為該機台ID，5次沒回應則表示連線逾時
        }
    }

    private void OnDestroy()
    {
        // These flags are static and shared by every instance, so they are cleared here. Otherwise
        // they would carry over into the next GameFramework.
        isChangedToGame = false;
        isUnlimitBet = false;
        isGoldModeResourceLoading = false;
        CancelInvoke();
        GameNetworkMgr.OnRcvNetworkData.Remove(new GameNetworkMgr.RcvNetworkData(NetworkHandle));
    }

    public void StartGameDemo()
    {
        gameInstance.m_bIsDemo = true;
        XMain.instance.GameDemo.Show(gameID, this);
        XMain.instance.DestroyLoading();
    }

    public void onClickNotKeepMachine_Demo()
    {
        // The handler never reads its GameObject argument, so null is passed.
        onClickNotKeepMachine(null);
    }

    /// <summary>
    /// Closes the selector if it is active. Otherwise, when the game is active and XMain still
    /// exists, it asks whether to keep the machine. If neither is active, nothing happens.
    /// </summary>
    public void onClickBack()
    {
        if (machineSelector != null)
        {
            if (machineSelector.gameObject.activeInHierarchy)
            {
                machineSelector.exit();
                return;
            }
        }

        if (gameInstance != null)
        {
            if (gameInstance.gameObject.activeInHierarchy)
            {
                if (!XMain.isDestroy)
                {
                    XMain.instance.onPublicLeaveGame(new UIMsgBox.OnClickEvent(onClickKeepMachine), new UIMsgBox.OnClickEvent(onClickNotKeepMachine), false);
                }
            }
        }
    }

    private void onClickKeepMachine(GameObject g)
    {
        if (GameNetworkMgr.Current == null)
        {
            return;
        }

        XMain.instance.ShowLoading(null, 30, true);
        // This packet differs from onClickNotKeepMachine only in its second byte, 1 here versus 0.
        // The loading screen shown before it is removed elsewhere.
        byte[] data = new byte[2] { 12, 1 };
        GameNetworkMgr.Current.Send(data);
    }

    private void onClickNotKeepMachine(GameObject g)
    {
        if (GameNetworkMgr.Current == null)
        {
            return;
        }

        XMain.instance.ShowLoading(null, 30, true);
        byte[] data = new byte[2] { 12, 0 };
        GameNetworkMgr.Current.Send(data);
    }

    public static bool isChangedToGame = false;
    public static bool isUnlimitBet = false;

    /// <summary>
    /// Both children are turned off before the selector is turned on, so the selector is re-enabled
    /// even if it was already active. The lobby back button is then re-pointed at onClickBack.
    /// </summary>
    private void changeToMachineSelector()
    {
        isChangedToGame = false;
        isUnlimitBet = false;

        NGUITools.SetActive(machineSelector.gameObject, false);
        NGUITools.SetActive(gameInstance.gameObject, false);

        NGUITools.SetActive(machineSelector.gameObject, true);

        {
            if (!XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivating both first means the game object always goes through a fresh enable.
    /// </summary>
    private void changeToGame()
    {
        isChangedToGame = true;

        NGUITools.SetActive(machineSelector.gameObject, false);
        NGUITools.SetActive(gameInstance.gameObject, false);

        NGUITools.SetActive(gameInstance.gameObject, true);
    }

    /// <summary>
    /// Byte 0 selects the packet type. Type 7 matters only for mix games: in a game it counts as
    /// logout, and in the selector it stops the login retries.
    /// </summary>
    private void NetworkHandle(ref byte[] Data)
    {
        switch (Data[0])
        {
            case 7:
                if (IsMixGame(gameID))
                {
                    if (isChangedToGame)//在遊戲中就表示登出成功
                        GameLogoutSuccess();
                    else//在大廳中就取消掉定時登入
                        CancelInvoke("TxMixGameLogin");
                }
                break;
            case 10:
                RcvGameLoginFail(ref Data);
                break;
            case 11:
                RcvGameLoginSuccess(ref Data);
                break;
            case 111:
                RcvNewGameLoginSuccess(ref Data);
                break;
            case 12:
                RcvGameLogoutSuccess(ref Data);
                break;
            case 16:
                RcvUnlimitBet(ref Data);
                break;
            case 18:
                {
                    if (this.m_JPMgr != null)
                    {
                        // The payload holds up to four 4-byte jackpot values from byte 1. For
                        // example, a 10-byte packet updates jackpots 0 and 1, then stops because 9
                        // + 4 > 10.
                        int iIndex = 1;
                        for (int i = 0, iMax = 4; i < iMax; i++)
                        {
                            if (iIndex + 4 > Data.Length)
                                break;

                            m_JPMgr.UpdateJP(i, Int32Conver.toInt32(Data, iIndex));
                            iIndex += 4;
                        }
                    }
                }
                break;
            case 19:
                {
                    if (this.m_JPMgr != null)
                    {
                        // Layout: byte 1 is the type, bytes 2–5 the jackpot, 6–9 the game ID and
                        // 10–13 the player ID. Note that GetJP takes the player ID before the game
                        // ID.
                        int iIndex = 1;
                        int iType = Data[iIndex];
                        iIndex += 1;
                        int iJackPot = Int32Conver.toInt32(Data, iIndex);
                        iIndex += 4;
                        int iGameID = Int32Conver.toInt32(Data, iIndex);
                        iIndex += 4;
                        int iPlayerID = Int32Conver.toInt32(Data, iIndex);

                        m_JPMgr.GetJP(iType, iJackPot, iPlayerID, iGameID);
                    }
                }
                break;


            default:
                break;
        }
    }
    private void RcvGameLoginFail(ref byte[] Data)
    {
        // The reason code comes from bytes 1–2, and any UTF-16 text from byte 3 to the end.
        int Reason = Int32Conver.toInt32(Data[1], Data[2]);
        string msg = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3);
        // Reason 327 hands the text to AutoKeepMachine and returns, with no message box and no
        // enter response. Reason 326 keeps the current screen but still shows a message. Every
        // other reason returns to the selector.
        if (Reason == 327)
        {
            machineSelector.AutoKeepMachine(msg);
            return;
        }
        else if (Reason != 326)
            changeToMachineSelector();

        if (Reason == 329 || Reason == 330)
        {
            int ErrorCode;
            // For 329 and 330 the message omits the packet text, and uses 12088 instead of the
            // reason when the selector reports m_bFull.
            if (machineSelector.m_bFull)
                ErrorCode = 12088;
            else
                ErrorCode = Reason;

            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(ErrorCode), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
        }
        else UIMsgBox.Show(RentetiaUtility.GetSystemMsg(Reason) + msg, null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);

        machineSelector.OnRecvEnterMachineResponse(false);
    }
    private void RcvGameLoginSuccess(ref byte[] Data)
    {
        // The game is initialised before the selector hears of success. While
        // isGoldModeResourceLoading is set, the screen switch waits for DelayChangeToGame instead.
        gameInstance.gameInitialData(Data);
        machineSelector.OnRecvEnterMachineResponse(true);

        if (!isGoldModeResourceLoading)
        {
            changeToGame();
            MusicPlayer.Mute();

        }
    }
    private void RcvNewGameLoginSuccess(ref byte[] Data)
    {
        // Same as RcvGameLoginSuccess, but it uses NewGameInitialData and does not notify the
        // selector.
        gameInstance.NewGameInitialData(Data);


        if (!isGoldModeResourceLoading)
        {
            changeToGame();
            MusicPlayer.Mute();

        }
    }

    private void RcvGameLogoutSuccess(ref byte[] Data)
    {
        GameLogoutSuccess();
    }

    /// <summary>
    /// Shared by logout packets and by type 7 while in a game. The game is reset before the
    /// selector is told and shown, and music returns after being muted on entry.
    /// </summary>
    private void GameLogoutSuccess()
    {
        gameInstance.backToSelector();
        machineSelector.OnRecvExitMachineResponse(true);
        changeToMachineSelector();

        MusicPlayer.Unmute();
    }

    private void RcvUnlimitBet(ref byte[] Data)
    {
        // Text starts at byte 2, so it is shown only when the packet is longer than the type and
        // flag bytes.
        if (Data.Length > 2)
        {
            string msg = Public.TextTool.safeGetUTF16String(Data, 2,
                Data.Length - 2);

            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
        }

        // A flag of 1 turns on unlimited bet. If the game is already visible, its control manager
        // switches to gold mode at once.
        if (Data[1] == 1)
        {
            isUnlimitBet = true;

            ItemPanel.ResetCurrentUsePostfix(-1);

            if (gameInstance.gameObject.activeSelf)
            {
                gameInstance.GetComponentInChildren<CGameControlMgr>().ChangeGoldMode();
            }
        }
    }
    public static bool isGoldModeResourceLoading = false;
    public void OnGoldResoureLoadingEnd()
    {
        StartCoroutine(DelayChangeToGame());
    }
    /// <summary>
    /// Waits until the end of the frame, then switches only if not already in the game, so an
    /// earlier login switch is not repeated. The loading screen is removed either way.
    /// </summary>
    IEnumerator DelayChangeToGame()
    {
        yield return new WaitForEndOfFrame();
        if (!isChangedToGame)
        {
            changeToGame();
            MusicPlayer.Mute();

        }

        XMain.instance.DestroyLoading();
    }

    /// <summary>
    /// 0 shows the selector, 1 shows the game, and any other value is ignored.
    /// </summary>
    public void SwitchType(int iType)
    {
        if (iType == 0)
        {
            changeToMachineSelector();
        }
        else if (iType == 1)
        {
            changeToGame();
        }
    }

    #region  混合機台
    /// <summary>
    /// Entries run in parallel with MixGames: MixGames[i] lists the game IDs served by
    /// MixGameServiceIDs[i].
    /// </summary>
    public static int[] MixGameServiceIDs = new int[] { 898, 899 };//混合機台需要的ServiceID(混合機台種類)
    public static int[][] MixGames = new int[2][] { new int[] { 81 }, //ServiceID 898 = 極光水果 + 4號機
                                                   new int[] {
                                                               60,  //1號角色機
                                                               67,  //8號角色機
                                                               68,  //9號角色機
                                                               69,  //10號角色機
                                                               70,  //11號角色機
                                                               71,  //12號角色機
                                                               72,  //13號角色機
                                                               77,  //18號角色機
                                                               78,  //19號角色機
                                                               80}};//ServiceID 899 - 服務角色Mix

    public static bool IsMixGame(int GameID)
    {
        return FindMixGameServiceID(GameID) != -1;
    }
    /// <summary>
    /// Linear scan of the parallel tables. For example, 81 gives 898, 70 gives 899, and an ID in
    /// neither list gives -1.
    /// </summary>
    public static int FindMixGameServiceID(int GameID)
    {
        for (int i = 0; i < MixGameServiceIDs.Length; ++i)
            for (int j = 0; j < MixGames[i].Length; ++j)
                if (MixGames[i][j] == GameID)
                    return MixGameServiceIDs[i];
        return -1;
    }

    private void TxMixGameLogin()
    {
        m_iTimer += 1;
        if (m_iTimer <= 5)
        {
            // The packet is byte 1 followed by the machine's own ID from MachineMark.ToBytes, not
            // the service ID used in InitData.
            byte[] data = StructConverter.ByteArrayConnector(new byte[][] { new byte[] { 1 }, MachineMark.ToBytes(gameID) });
            GameNetworkMgr.Current.Send(data);
        } else
        {
            string text = gameID + " 連線逾時"; Debug.Log("[GameFramework] " + text);
            CancelInvoke("TxMixGameLogin");
            onClickBack();
        }
    }
#endregion
}

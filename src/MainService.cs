/*
 * Drives the lobby login over the game transport and routes the replies. Callers construct it with
 * stored credentials, and loginAgain then picks a login builder from the static loginType. Each
 * builder fills a LoginInfo and sends its length-prefixed UTF-16 serialization. Incoming packets
 * whose first byte is zero are dispatched by their second byte through a 256-slot delegate table,
 * where slots 1, 2 and 102 handle login success, login failure and announcements. Packets that no
 * handler claims while the lobby is reported absent are queued and replayed one per
 * graphics-thread tick once it exists.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Utility;
using Public;
using Login;
using A;
// NetService, NetGroup, NetPlayer: the transport's NetworkHandler, GroupInfo and PlayerInfo.
using NetService = A.NetworkHandler;
using NetGroup = A.GroupInfo;
using NetPlayer = A.PlayerInfo;

public class MainService : NetService
{
    public bool connectionSucceed;
    public int cycleSteps;
    string account;
    string password;
    string solroTixLoginCode;

    /// <summary>
    /// Each value is cast to a single byte in the login packet, and the numbering differs from
    /// LoginType's; Unknow serializes as 0xff.
    /// </summary>
    public enum AccountType : byte
    {
        Unknow = 0xff,
        Facebook = 2,
        InstantPlay = 3,
        Yahoo = 5,
        Google = 6,
        GASH = 7,
        Old = 100,
        SolroTix = 101
    };

    public enum LoginType
    {
        LoginByOldAccount = 0,
        LoginBySolroTix = 1,
        LoginByMobile = 2,
        LoginByGoogle = 3,
        LoginByFB = 4,
        LoginByGuest = 5,
        LoginByInstantPlay = 6,
        LoginByGash = 7,
        LoginTypeCount = 8
    }
    /// <summary>
    /// This field is static, so every instance shares one choice. The default, LoginTypeCount,
    /// matches no case in loginAgain, so nothing is sent until a type is assigned.
    /// </summary>
    public static LoginType loginType = LoginType.LoginTypeCount;
    public static int platformId;

    public static readonly string versionNormalServer = "521";
    public static readonly string versionTestServer = "520";
    public static readonly string solroTixPcVer = "521";

    /// <summary>
    /// The field initializers create the processor table and delayPackets before this body runs, so
    /// initPacketProcessor can already use both.
    /// </summary>
    public MainService(string a_account, string a_pwd, string a_solrotixLoginCode)
    {
        account = a_account;
        password = a_pwd;
        solroTixLoginCode = a_solrotixLoginCode;

        initPacketProcessor();
    }

    //外部需要得知登入狀況
    public delegate void FUNDEF_VoidEvent();
    /// <summary>
    /// The handlers in slots 1, 2 and 102 raise onLoginSuccess, onLoginFailed and onRcvAMGMsg.
    /// receive and updateDelayPacket query isLobbyExist, and with no subscriber the lobby counts as
    /// present.
    /// </summary>
    public event FUNDEF_VoidEvent onLoginSuccess; // function()
    public delegate void FUNDEF_VoidEvent2Str(string title, string message);
    public event FUNDEF_VoidEvent2Str onLoginFailed; // function(strTitle, strMsg)
    public delegate void FUNDEF_VoidEvent1Str(string message);
    public event FUNDEF_VoidEvent1Str onRcvAMGMsg; // function(strMsg)
    public delegate bool FUNDEF_BoolEvent();
    public event FUNDEF_BoolEvent isLobbyExist;// function()
    public delegate void FUNDEF_VoidEventBool(bool reconnecting);
    public event FUNDEF_VoidEventBool onReconnectFlagChanged;// function(bool)
    public event FUNDEF_VoidEvent1Str onDisconnect; // function(strMsg)

    /// <summary>
    /// Guest and old-account logins share AccountType.Old, and the SolroTix app and web logins share
    /// AccountType.SolroTix.
    /// </summary>
    public static AccountType ConvertToAccountType(LoginType type)
    {
        switch (type)
        {
            case MainService.LoginType.LoginByOldAccount:
            case MainService.LoginType.LoginByGuest:
                return MainService.AccountType.Old;
            case MainService.LoginType.LoginBySolroTix:
            case MainService.LoginType.LoginByMobile:
                return MainService.AccountType.SolroTix;
            case MainService.LoginType.LoginByInstantPlay:
                return MainService.AccountType.InstantPlay;
            case MainService.LoginType.LoginByFB:
                return MainService.AccountType.Facebook;
            case MainService.LoginType.LoginByGoogle:
                return MainService.AccountType.Google;
            case MainService.LoginType.LoginByGash:
                return MainService.AccountType.GASH;
            default:
                return MainService.AccountType.Unknow;
        }
    }

    public static string GetServerVersion()
    {
        if (NetConfig.isTestServer)
            return MainService.versionTestServer;
        return MainService.versionNormalServer;
    }

    public static string GetAppPackageName()
    {
        if (RentetiaUtility.m_UseStorePoint)
            return "game.rentetia.hd";

        return "game.rentetia.hd.g";
    }

    /// <summary>
    /// A null or empty id becomes an empty string, so ConvertToBytes never passes null to
    /// Encoding.Unicode, which would throw.
    /// </summary>
    public static string GetMachineId()
    {
        if (string.IsNullOrEmpty(RentetiaUtility.IMEI_or_Serial))
            return string.Empty;
        return RentetiaUtility.IMEI_or_Serial;
    }

    /// <summary>
    /// Holds one login request. Each builder sets only the type and its own credential fields and
    /// leaves the rest at their defaults.
    /// </summary>
    sealed class LoginInfo
    {
        public int platform;
        public AccountType type;

        public string verstion;
        public string machineId;
        public string appName;
        public string instantPlayId;

        public string account;
        public string password;
        public string thirdPartyId;
        public string solrotixWebKey;
        public string solrotixAppId;
        public string solrotixAppKey;
        public string FCMToken;

        public LoginInfo()
        {
            platform = 7;
            verstion = MainService.GetServerVersion();
            appName = MainService.GetAppPackageName();
            machineId = MainService.GetMachineId();

            instantPlayId = RentetiaUtility.GetDeviceID();
            // The search through XMain.instance's children includes inactive ones. A missing
            // manager, or a token not yet received, gives an empty FCMToken.
            var fireBaseMessagingManager = XMain.instance.GetComponentInChildren<Lobby.FireBaseMessagingManager>(true);
            if (fireBaseMessagingManager == null || fireBaseMessagingManager.Token == null)
            {
                FCMToken = string.Empty;
            }
            else
            {
                FCMToken = fireBaseMessagingManager.Token;
            }

            // Every string starts non-null because ConvertToBytes measures each one with
            // Encoding.Unicode.
            account = string.Empty;
            password = string.Empty;
            thirdPartyId = string.Empty;
            solrotixWebKey = string.Empty;
            solrotixAppId = string.Empty;
            solrotixAppKey = string.Empty;
        }

        /// <summary>
        /// The output is a four-byte header that ends in the platform byte, then each string as its
        /// UTF-16 byte count from ByteTool.intToBytes followed by its UTF-16 bytes. The one-byte
        /// account type sits between instantPlayId and account. For example, "521" gives a count of
        /// 6 and then six bytes, while an empty field gives a count of 0 and no body.
        /// </summary>
        public byte[] ConvertToBytes()
        {
            byte[] header = new byte[] { 0x00, 0xf0, 0x01, (byte)platform };
            byte[] verstionLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(verstion));
            byte[] machineIdLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(machineId));
            byte[] appNameLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(appName));
            byte[] instantPlayIdLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(instantPlayId));
            byte[] accountType = new byte[] { (byte)type };
            byte[] accountLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(account));
            byte[] passwordLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(password));
            byte[] thirdPartyIdLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(thirdPartyId));
            byte[] solrotixWebKeyLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(solrotixWebKey));
            byte[] solrotixAppIdLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(solrotixAppId));
            byte[] solrotixAppKeyLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(solrotixAppKey));
            byte[] FCMTokenLength = ByteTool.intToBytes(Encoding.Unicode.GetByteCount(FCMToken));

            return ByteTool.concat(new byte[][] {
                header,
                verstionLength,
                Encoding.Unicode.GetBytes(verstion),
                machineIdLength,
                Encoding.Unicode.GetBytes(machineId),
                appNameLength,
                Encoding.Unicode.GetBytes(appName),
                instantPlayIdLength,
                Encoding.Unicode.GetBytes(instantPlayId),
                accountType,
                accountLength,
                Encoding.Unicode.GetBytes(account),
                passwordLength,
                Encoding.Unicode.GetBytes(password),
                thirdPartyIdLength,
                Encoding.Unicode.GetBytes(thirdPartyId),
                solrotixWebKeyLength,
                Encoding.Unicode.GetBytes(solrotixWebKey),
                solrotixAppIdLength,
                Encoding.Unicode.GetBytes(solrotixAppId),
                solrotixAppKeyLength,
                Encoding.Unicode.GetBytes(solrotixAppKey),
                FCMTokenLength,
                Encoding.Unicode.GetBytes(FCMToken)
            });
        }
    };

    /// <summary>
    /// Resends a login for the current loginType. LoginByMobile uses the SolroTix web key, and
    /// LoginBySolroTix uses the app id and key pair.
    /// </summary>
    public void loginAgain()
    {
        switch (loginType)
        {
            case LoginType.LoginByGuest:
                LoginByGuestAccount();
                break;
            case LoginType.LoginByOldAccount:
                LoginByOldAccount();
                break;
            case LoginType.LoginBySolroTix:
                LoginBySolroTixApp();
                break;
            case LoginType.LoginByMobile:
                LoginBySolroTixWeb();
                break;
            case LoginType.LoginByGoogle:
                LoginByGoogleAccount();
                break;
            case LoginType.LoginByFB:
                LoginByFacebookAccount();
                break;
            case LoginType.LoginByInstantPlay:
                LoginByInstantPlayAccount();
                break;
            case LoginType.LoginByGash:
                loginByGash();
                break;
        }
    }

    /// <summary>
    /// The random number is padded to at least four digits and cut to its first four, so 5 becomes
    /// "0005" and 1234567 becomes "1234". Both the account and the password embed those digits.
    /// </summary>
    void LoginByGuestAccount()
    {
        System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
        int rId = random.Next(0, 10000000);
        string guestNumber = string.Format("{0:D4}", rId).Substring(0, 4);
        string accountStr = "New-" + guestNumber;
        string passwordStr = "[Mobi" + guestNumber;

        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.Old;
        info.account = accountStr;
        info.password = passwordStr;

        this.SendMessage(info.ConvertToBytes());
    }

    void LoginByOldAccount()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.Old;
        info.account = account;
        info.password = password;

        this.SendMessage(info.ConvertToBytes());
    }

    /// <summary>
    /// The login code must have at least two characters. Its first character is dropped and the
    /// rest is split on commas, so "x12,ab" gives app id "12" and key "ab". A shorter code, or
    /// fewer than two parts, returns without sending anything, and parts after the second are
    /// ignored.
    /// </summary>
    void LoginBySolroTixApp()
    {
        if (string.IsNullOrEmpty(solroTixLoginCode) || solroTixLoginCode.Length < 2)
            return;

        string[] idparams = solroTixLoginCode.Substring(1).Split(',');

        if (idparams.Length < 2)
            return;

        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.SolroTix;
        info.solrotixAppId = idparams[0];
        info.solrotixAppKey = idparams[1];

        this.SendMessage(info.ConvertToBytes());
    }

    /// <summary>
    /// Unlike the app path, the whole stored code is sent as the web key, including its first
    /// character.
    /// </summary>
    void LoginBySolroTixWeb()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.SolroTix;
        info.solrotixWebKey = solroTixLoginCode;

        this.SendMessage(info.ConvertToBytes());
    }

    /// <summary>
    /// The ID token is read when this runs, so it must already be obtained; the Facebook path works
    /// the same way with FBLoginMgr.accessToken.
    /// </summary>
    void LoginByGoogleAccount()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.Google;
        info.thirdPartyId = GoogleLoginMgr.IDToken;
        this.SendMessage(info.ConvertToBytes());
    }

    void LoginByFacebookAccount()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.Facebook;
        info.thirdPartyId = FBLoginMgr.accessToken;
        this.SendMessage(info.ConvertToBytes());
    }

    /// <summary>
    /// The stored account string is sent as the third-party id, and the password is not sent.
    /// </summary>
    public void loginByGash()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.GASH;
        info.thirdPartyId = account;
        this.SendMessage(info.ConvertToBytes());
    }

    void LoginByInstantPlayAccount()
    {
        MainService.LoginInfo info = new MainService.LoginInfo();
        info.type = AccountType.InstantPlay;
        this.SendMessage(info.ConvertToBytes());
    }

    /// <summary>
    /// Every packet goes to RentetiaIOStream.recDispatcher first, and only packets whose first byte
    /// is zero continue. A packet that no handler claims is queued only while isLobbyExist returns
    /// false; otherwise it is not kept.
    /// </summary>
    public override void receive(byte[] data)
    {
        RentetiaIOStream.recDispatcher(this.connection.myIOStream, data);

        //根據封包分類
        if (data[0] != 0x00)
            return;

        if (processPacket(ref data))
            return;

        if (isLobbyExist != null && !isLobbyExist())
        {
            waitingPacket packet;
            packet.data = data;
            packet.recvTime = DateTime.Now;
            delayPackets.Add(packet);
            return;
        }
    }

    public override void receiveGroup(byte[] data, NetGroup group, NetPlayer player)
    {
    }

    public override void tick()
    {
    }

    public override void distroiedACK(string reason)
    {
        if (onDisconnect != null)
            onDisconnect(reason);
    }
    /// <summary>
    /// Reconnect start and end are reported as onReconnectFlagChanged(true) and
    /// onReconnectFlagChanged(false).
    /// </summary>
    public override void startReconnect()
    {
        if (onReconnectFlagChanged != null)
            onReconnectFlagChanged(true);
    }

    public override void endReconnect()
    {
        if (onReconnectFlagChanged != null)
            onReconnectFlagChanged(false);
    }

    /// <summary>
    /// When the connection, socket and manager all exist, the manager's fingerprint becomes the tag
    /// bytes 0 and 99 followed by bytes 2 through 9 of the reply, ten bytes in all. The success
    /// flag and event fire either way, and returning true marks the packet as handled.
    /// </summary>
    private bool loginSuccess(ref byte[] data)
    {
        if (this.connection != null && this.connection.socket != null)
        {
            if (this.connection.socket.manager != null)
            {
                byte[] tag = new byte[2] { 0, 99 };
                byte[] id = new byte[8];
                for (int i = 0; i < 8; ++i)
                    id[i] = data[i + 2];

                this.connection.socket.manager.fingerPrint = ByteTool.concat(new byte[][] { tag, id });
            }
        }

        connectionSucceed = true;
        if (onLoginSuccess != null)
            onLoginSuccess();
        return true;
    }

    /// <summary>
    /// Bytes 2 and 3 form a big-endian system-message id used as the title; for example, 0x01 0x2C
    /// gives 300. Any bytes after the fourth are read as a UTF-16 message, and otherwise the
    /// message stays empty.
    /// </summary>
    bool loginFailed(ref byte[] data)
    {
        string title = RentetiaUtility.GetSystemMsg(data[2] * 256 + data[3]);
        string msg = string.Empty;
        if (data.Length > 4)
            msg = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
        if (onLoginFailed != null)
            onLoginFailed(title, msg);

        return true;
    }

    bool isBlockOnIOS(string msg)
    {
        // Returns true only when the message contains both substrings.
        if (msg.Contains("活動公告") && msg.Contains("【超級抽】"))
            return true;
        return false;
    }

    /// <summary>
    /// This always returns true, so suppressed messages still count as handled and receive never
    /// queues them. A message is dropped during teaching, or when it contains the given substring
    /// while isRedEnvelope is off.
    /// </summary>
    bool recvAMGMessage(ref byte[] data)
    {
        //教學中不處理
        if (TeachMgr.isTeaching(-1))
            return true;

        int titleID = data[2] * 256 + data[3];
        string content = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
        // The content text is passed through GetSystemMsg as well before it is appended to the
        // title.
        var msg = RentetiaUtility.GetSystemMsg(titleID) + RentetiaUtility.GetSystemMsg(content);
        if (!RentetiaUtility.isRedEnvelope && msg.Contains("紅包"))
            return true;

        if (onRcvAMGMsg != null)
            onRcvAMGMsg(msg);
        return true;
    }

    struct waitingPacket
    {
        public byte[] data;
        public DateTime recvTime;
    }
    /// <summary>
    /// A first-in, first-out queue that receive fills and updateDelayPacket drains.
    /// </summary>
    List<waitingPacket> delayPackets = new List<waitingPacket>();

    public override void graphicThreadTick()
    {
        updateDelayPacket();
    }

    /// <summary>
    /// After this runs no packet is handled, so every packet falls through to receive's queuing
    /// check.
    /// </summary>
    public void clearPacketProcessor()
    {
        for (int i = 0; i < packetProcessor.Length; ++i)
            packetProcessor[i] = null;
    }

    /// <summary>
    /// Queued packets are cleared first. Then slots 1, 2 and 102, keyed by the second packet byte,
    /// are bound, and other slots keep whatever they already hold.
    /// </summary>
    public virtual void initPacketProcessor()
    {
        delayPackets.Clear();

        packetProcessor[1] = loginSuccess;
        packetProcessor[2] = loginFailed;
        packetProcessor[102] = recvAMGMessage;
    }

    public delegate bool processPacketDelegate(ref byte[] data);
    /// <summary>
    /// The table is indexed by packet[1], and its 256 slots cover every byte value, so
    /// processPacket's lookup stays in range.
    /// </summary>
    public processPacketDelegate[] packetProcessor = new processPacketDelegate[256];

    /// <summary>
    /// Overwrites any existing handler and returns false only for an index past the table.
    /// </summary>
    public bool addPacketProcessor(int index, processPacketDelegate func)
    {
        if (index >= packetProcessor.Length) return false;
        packetProcessor[index] = func;
        return true;
    }

    public bool delPacketProcessor(int index)
    {
        if (index >= packetProcessor.Length) return false;
        if (packetProcessor[index] == null) return false;
        packetProcessor[index] = null;
        return true;
    }

    /// <summary>
    /// While the lobby is reported present, each call replays only the oldest queued packet, so a
    /// backlog drains over several ticks. A replayed packet that is still unclaimed is not queued
    /// again.
    /// </summary>
    void updateDelayPacket()
    {
        if (isLobbyExist != null && !isLobbyExist())
            return;

        if (delayPackets.Count > 0)
        {
            waitingPacket packet = delayPackets[0];
            var data = packet.data;
            delayPackets.RemoveAt(0);
            processPacket(ref data);
        }
    }

    /// <summary>
    /// A handler claims a packet by returning true; an empty slot or a false result reports the
    /// packet as unhandled.
    /// </summary>
    bool processPacket(ref byte[] packet)
    {
        var processor = packetProcessor[packet[1]];
        if (processor != null && processor(ref packet))
            return true;
        return false;
    }
}

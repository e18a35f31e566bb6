using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using A;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// MyMainController through the real transport to a peer on 127.0.0.1 (the server list comes
/// from PlayerPrefs "TheServerList", as a run on this machine sets it), and the rules of the
/// framing and the byte helpers.
/// </summary>
public class TransportTests
{
    /// <summary>
    /// The peer: answers the hello, reads the login packet MainService sends and answers it with
    /// success (session 1..8) when the password is "secret", else with failure title 300 and a text.
    /// </summary>
    sealed class Peer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Thread thread;
        public string account, password, version;
        public int accountType = -1;

        public Peer()
        {
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        void Serve()
        {
            try
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    int service;
                    byte[] hello = ReadFrame(stream, out service);
                    Assert.Equal(0, service);
                    Assert.Equal(new byte[] { 0, 99, 0, 0, 0, 0, 0, 0, 0, 0 }, hello);
                    WriteFrame(stream, 0, new byte[] { 0, 99, 0 });
                    byte[] login = ReadFrame(stream, out service);
                    Assert.Equal(60000, service);
                    Assert.Equal(new byte[] { 0, 0xF0, 1, 7 }, Slice(login, 0, 4));
                    int at = 4;
                    version = ReadString(login, ref at);
                    ReadString(login, ref at);
                    ReadString(login, ref at);
                    ReadString(login, ref at);
                    accountType = login[at++];
                    account = ReadString(login, ref at);
                    password = ReadString(login, ref at);
                    if (password == "secret")
                        WriteFrame(stream, 60000, new byte[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8 });
                    else
                        WriteFrame(stream, 60000, Concat(new byte[] { 0, 2, 1, 44 }, Encoding.Unicode.GetBytes("wrong password")));
                    while (client.Connected && stream.Read(new byte[256], 0, 256) > 0) { }
                }
            }
            catch (Exception) { }
        }

        static string ReadString(byte[] data, ref int at)
        {
            int length = data[at] << 8 | data[at + 1];
            string text = Encoding.Unicode.GetString(data, at + 2, length);
            at += 2 + length;
            return text;
        }

        static byte[] ReadFrame(NetworkStream stream, out int service)
        {
            byte[] head = ReadExactly(stream, 6);
            int length = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
            service = head[4] << 8 | head[5];
            return ReadExactly(stream, length - 2);
        }

        static void WriteFrame(NetworkStream stream, int service, byte[] payload)
        {
            int length = payload.Length + 2;
            stream.Write(Concat(new byte[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length, (byte)(service >> 8), (byte)service }, payload), 0, length + 4);
        }

        static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0) throw new System.IO.EndOfStreamException();
                read += n;
            }
            return data;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    static byte[] Slice(byte[] data, int offset, int count)
    {
        byte[] part = new byte[count];
        Array.Copy(data, offset, part, 0, count);
        return part;
    }

    static byte[] Concat(params byte[][] parts)
    {
        return NetUtil.Concat(parts);
    }

    /// <summary>
    /// Logs in as the login screen does (XMain.Login → MyMainController.Login) while a worker thread
    /// runs update() as XMain's network thread does, and ticks the main thread until done says so.
    /// </summary>
    static MyMainController Login(Peer peer, string password, Action<MainService> subscribe, Func<bool> done)
    {
        RentetiaUtility.initSystemMsgs(new string[] { "12189,ENABLE_SERVER_LIST", "300,Login failed" });
        PlayerPrefs.SetString("TheServerList", "127.0.0.1:" + peer.Port);
        if (UnityEngine.Object.FindObjectOfType<XMain>() == null)
            new GameObject("DorleNex Online").AddComponent<XMain>();
        MainService.loginType = MainService.LoginType.LoginByOldAccount;

        MyMainController controller = new MyMainController();
        controller.onMainServiceCreated += () => subscribe(controller.main);
        Assert.True(controller.Login("tester", password, string.Empty));
        bool stop = false;
        Thread worker = new Thread(() => { while (!Volatile.Read(ref stop)) { controller.update(); Thread.Sleep(20); } }) { IsBackground = true };
        worker.Start();
        DateTime deadline = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < deadline)
        {
            controller.graphicThreadTick();
            Thread.Sleep(10);
        }
        Volatile.Write(ref stop, true);
        worker.Join();
        return controller;
    }

    [Fact]
    public void LoginThroughTheTransportSucceedsAndKeepsTheSession()
    {
        using (Peer peer = new Peer())
        {
            bool success = false;
            MyMainController controller = Login(peer, "secret", main => main.onLoginSuccess += () => success = true, () => success);

            Assert.True(success);
            Assert.Equal("tester", peer.account);
            Assert.Equal("secret", peer.password);
            Assert.Equal("521", peer.version);
            Assert.Equal((int)MainService.AccountType.Old, peer.accountType);
            Assert.Equal(new byte[] { 0, 99, 1, 2, 3, 4, 5, 6, 7, 8 }, controller.serviceManager.link.fingerPrint);
            controller.Dispose();
        }
    }

    [Fact]
    public void AFailureAnswerReachesLoginFailed()
    {
        using (Peer peer = new Peer())
        {
            string title = null, message = null;
            MyMainController controller = Login(peer, "guess", main => main.onLoginFailed += (t, m) => { title = t; message = m; }, () => message != null);

            Assert.Equal("Login failed", title);
            Assert.Equal("wrong password", message);
            Assert.False(controller.main.connectionSucceed);
            controller.Dispose();
        }
    }

    [Fact]
    public void FramesAreCutOutOfTheStreamWhateverTheReads()
    {
        byte[] first = TcpSocket.Frame(60076, new byte[] { 11, 0, 3 });
        byte[] second = TcpSocket.Frame(0, new byte[] { 5 });
        Assert.Equal(new byte[] { 0, 0, 0, 5, 0xEA, 0xAC, 11, 0, 3 }, first);

        TcpSocket link = new TcpSocket();
        byte[] both = Concat(first, second);
        Assert.True(link.Append(both, 0, 7));
        Assert.Null(link.Take());
        Assert.True(link.Append(both, 7, both.Length - 7));
        ReceivedFrame a = link.Take(), b = link.Take();
        Assert.Equal(60076, a.service);
        Assert.Equal(new byte[] { 11, 0, 3 }, a.payload.ToArray());
        Assert.Equal(0, b.service);
        Assert.Equal(new byte[] { 5 }, b.payload.ToArray());
        Assert.Null(link.Take());

        Assert.False(new TcpSocket().Append(new byte[] { 0, 0, 0, 1, 0 }, 0, 5));
    }

    [Fact]
    public void ByteHelpersWriteBigEndianAndUtf16()
    {
        Assert.Equal(new byte[] { 1, 2 }, NetUtil.ToShortBytes(258));
        Assert.Equal(new byte[] { 0, 6 }, ByteTool.intToBytes(Encoding.Unicode.GetByteCount("521")));
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, NetUtil.ToBytes(-2));
        Assert.Equal(-2, NetUtil.ReadInt(new byte[] { 9, 0xFF, 0xFF, 0xFF, 0xFE }, 1));
        Assert.Equal(0x0102030405060708L, NetUtil.ReadLong(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 0));
        Assert.Equal(0xFFFE, NetUtil.ReadLength(new byte[] { 0xFF, 0xFE }, 0));
        Assert.Equal(0x010203, ByteTool.ToInt24(1, 2, 3));
        Assert.Equal(new byte[] { 0x41, 0, 0x2C, 0x54 }, NetUtil.string_to_bytes("A\u542C"));
        Assert.Equal("A\u542C", NetUtil.GetString(new byte[] { 0x41, 0, 0x2C, 0x54 }));
        Assert.Equal(BitConverter.GetBytes(7L), NetUtil.long_to_bytes(7L));
    }
}

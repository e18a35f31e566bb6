// Stand-in for the game's server and download host (not this project's code): a plain server on
// 127.0.0.1 that answers what the client sends, as the README's "Wire format" and "Download host"
// sections define it. HTTP: the version file SceneVer.txt with the CRC-32 of every file served,
// blank bundles, the system text bundle built from src/Data/SystemTxt.txt, the LobbyPanel prefab
// with the lobby's root on it and the SilverModePrefab holding SilverModeResource; the photo host's
// photos (a blank one kept per name) and the media host's uploaded pictures (README "Photo and
// media hosts"). TCP: the hub (hello, service open/close, keep-alive), the login of the one account
// it is started with, then basic info and the games to enable, the mail service and the account's
// mailbox, and a game service's seat entry, a mixed group's login and the silver exchange.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
    public sealed class StandInServer : IDisposable
    {
        public const int MainService = 60000;
        public const int LoginTitleId = 19;

        readonly string account;
        readonly string password;
        readonly List<int> games;
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<long, string> sessions = new Dictionary<long, string>();
        readonly HttpListener http = new HttpListener();
        readonly TcpListener tcp;
        readonly List<TcpClient> links = new List<TcpClient>();
        // The account's money (star coins; it starts with 100000, chosen here) and silver (none),
        // changed by the silver exchange (under the lock).
        long money = 100000, silver;
        // The account's sex, level and rank, as basic info and its player info (0x31) give them.
        const byte Sex = 0, Rank = 0;
        const int Level = 1;
        byte[] sceneVer;
        volatile bool running;

        public int HttpPort { get; }
        public int TcpPort { get { return ((IPEndPoint)tcp.LocalEndpoint).Port; } }

        /// <summary>
        /// The two download mirrors, as the client has two (ports HttpPort and HttpPort + 1), in the
        /// form of the DownloadBaseURL setting.
        /// </summary>
        public string BaseUrls { get { return Mirror(0) + "," + Mirror(1); } }

        string Mirror(int index) { return "http://127.0.0.1:" + (HttpPort + index) + "/"; }

        /// <summary>
        /// The server of one account; systemTxt is the text of src/Data/SystemTxt.txt, games the ids
        /// it runs (the version file lists their bundles; the lobby is told to enable them). Port 0
        /// takes a free port.
        /// </summary>
        public StandInServer(string account, string password, string systemTxt, IEnumerable<int> games, int httpPort, int tcpPort)
        {
            this.account = account;
            this.password = password;
            this.games = new List<int>(games);
            HttpPort = httpPort != 0 ? httpPort : FreePorts();
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);

            string json = "{\"SystemTxtObject\": {\"SystemTxtObject\": {\"systemTXT\": " + JsonString(systemTxt) + "}}}";
            AddBundle("Android", "{}");
            AddBundle("systemtxtobject", json);
            AddBundle("login", "{}");
            AddBundle("lobby", "{}");
            AddBundle("lobbypanel", "{\"LobbyPanel\": {\"Lobby.Lobby\": {}}}");
            // The silver mode's art, loaded by CGameControlMgr.ChangeGoldMode: its SilverModeResource, the art blank.
            AddBundle("silvermodeprefab", "{\"SilverModePrefab\": {\"SilverModeResource\": {}}}");
            foreach (int id in this.games)
                AddBundle(string.Format("game{0:D2}", id), "{}");

            StringBuilder ver = new StringBuilder("Ver,5.21\r\nVerFree,5.21\r\n");
            foreach (KeyValuePair<string, byte[]> file in files)
                ver.Append(file.Key).Append(',').Append(Crc32(file.Value)).Append("\r\n");
            sceneVer = Encoding.UTF8.GetBytes(ver.ToString());

            // The bulletin pages PanelBulletin reads (not in the version file): system notices of
            // this server, and an event notice for each game it runs.
            List<string> events = new List<string>();
            foreach (int id in this.games)
                events.Add(string.Format("Game{0:D2} is open", id));
            files["Bulletin_System.aspx"] = Bulletin(new[] { "Server for " + account + " since " + DateTime.Now.ToString("yyyy/MM/dd HH:mm"), this.games.Count + " games open" });
            files["Bulletin_Event.aspx"] = Bulletin(events);
            mailbox = new List<Mail> { NewMail(MailSender, "Welcome", "Welcome to DorleNex Online, " + account + "!") };
        }

        // A notice list page: a link to Bulletin_read.aspx?NNo=n with the title as its text, a line each.
        static byte[] Bulletin(IEnumerable<string> titles)
        {
            StringBuilder page = new StringBuilder("<html><body><ul>\r\n");
            int n = 0;
            foreach (string title in titles)
                page.Append("<li><a href=\"Bulletin_read.aspx?NNo=").Append(++n).Append("\">").Append(WebUtility.HtmlEncode(title)).Append("</a></li>\r\n");
            return Encoding.UTF8.GetBytes(page.Append("</ul></body></html>\r\n").ToString());
        }

        // A bundle and its manifest; a blank one holds no assets ("{}": the engine stand-in answers
        // each asset asked of it with a blank placeholder).
        void AddBundle(string name, string content)
        {
            files[name] = Encoding.UTF8.GetBytes(content);
            files[name + ".manifest"] = Encoding.UTF8.GetBytes("{}");
        }

        /// <summary>CRC-32 as the client's RentetiaUtility.GetCRC32 writes it: 8 upper-case hex digits, most significant first.</summary>
        public static string Crc32(byte[] data)
        {
            return System.IO.Hashing.Crc32.HashToUInt32(data).ToString("X8");
        }

        static string JsonString(string text)
        {
            StringBuilder b = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') b.Append('\\').Append(c);
                else if (c < 0x20) b.Append("\\u").Append(((int)c).ToString("x4"));
                else b.Append(c);
            }
            return b.Append('"').ToString();
        }

        // A free port whose next one is free too.
        static int FreePorts()
        {
            while (true)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                try
                {
                    TcpListener next = new TcpListener(IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (SocketException) { }
            }
        }

        static void Log(string line)
        {
            Console.WriteLine("Server: " + line);
        }

        public void Start()
        {
            running = true;
            http.Prefixes.Add(Mirror(0));
            http.Prefixes.Add(Mirror(1));
            http.Start();
            tcp.Start();
            new Thread(ServeHttp) { IsBackground = true, Name = "Server HTTP" }.Start();
            new Thread(AcceptLinks) { IsBackground = true, Name = "Server TCP" }.Start();
            Log("download host on " + BaseUrls + ", game server on 127.0.0.1:" + TcpPort + ", account " + account + ", games " + string.Join(",", games));
        }

        public void Dispose()
        {
            running = false;
            try { http.Close(); } catch (Exception) { }
            try { tcp.Stop(); } catch (Exception) { }
            lock (links)
            {
                foreach (TcpClient link in links)
                    link.Close();
                links.Clear();
            }
        }

        // ---- HTTP: the version file and the bundles ----

        void ServeHttp()
        {
            while (running)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); }
                catch (Exception) { return; }
                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
                byte[] body;
                if (name.Equals("SceneVer.txt", StringComparison.OrdinalIgnoreCase))
                    body = sceneVer;
                else if ((body = Media(name, context.Request)) == null && !files.TryGetValue(name, out body))
                    body = null;
                Log("GET " + name + (body == null ? " -> 404" : " -> " + body.Length + " bytes"));
                try
                {
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null)
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
                catch (Exception) { }
            }
        }

        // ---- HTTP: the photo host (PhotoURL) and the media host (MediaURL) ----

        // A blank 1x1 PNG: the photo the photo host keeps for a name, as no photo was ever uploaded.
        static readonly byte[] BlankPhoto = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        // The answer of a media POST, null for any other request. Each takes a form field "json":
        // - getimgV2.ashx {nickMD5, crc}: "0" when crc is that of the photo kept for the name, else
        //   "2\t<url>" with the url (photos/<hex of nickMD5>.png on this host) it is served at.
        // - AlbumUpload.ashx {nick, order, crc} and the file "fileUpload": the file is kept as
        //   uploads/album/<its CRC-32>.png; answer {"errorcode":"","errormessage":"","filename":
        //   "<CRC-32>.png","url":"<its url>","crc":"<crc sent>","order":<order sent>}.
        // What is kept is served by GET like the other files (a voice, uploads/voice/, is never kept).
        byte[] Media(string name, HttpListenerRequest request)
        {
            if (request.HttpMethod != "POST" || (name != "getimgV2.ashx" && name != "AlbumUpload.ashx"))
                return null;
            MemoryStream received = new MemoryStream();
            request.InputStream.CopyTo(received);
            Dictionary<string, byte[]> form = Form(request.ContentType, received.ToArray());
            JsonElement json = JsonDocument.Parse(form["json"]).RootElement;
            string host = request.Url.GetLeftPart(UriPartial.Authority) + "/";
            string answer;
            if (name == "getimgV2.ashx")
            {
                string nickMD5 = json.GetProperty("nickMD5").GetString();
                string file = "photos/" + Convert.ToHexString(Encoding.UTF8.GetBytes(nickMD5)) + ".png";
                if (!files.ContainsKey(file))
                    files[file] = BlankPhoto;
                answer = json.GetProperty("crc").GetString() == Crc32(files[file]) ? "0" : "2\t" + host + file;
                Log("photo of " + nickMD5 + ": " + answer);
                return Encoding.UTF8.GetBytes(answer);
            }
            byte[] picture = form["fileUpload"];
            string kept = Crc32(picture);
            files["uploads/album/" + kept + ".png"] = picture;
            int order = json.GetProperty("order").GetInt32();
            answer = JsonSerializer.Serialize(new { errorcode = "", errormessage = "", filename = kept + ".png",
                url = host + "uploads/album/" + kept + ".png", crc = json.GetProperty("crc").GetString(), order = order });
            Log("sticker " + kept + ".png of " + json.GetProperty("nick").GetString() + " kept at order " + order);
            return Encoding.UTF8.GetBytes(answer);
        }

        // The fields of a WWWForm body: url-encoded, or multipart with the boundary its type names.
        static Dictionary<string, byte[]> Form(string type, byte[] body)
        {
            Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
            int at = (type ?? string.Empty).IndexOf("boundary=", StringComparison.Ordinal);
            if (at < 0)
            {
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        fields[Uri.UnescapeDataString(pair.Substring(0, eq))] = Encoding.UTF8.GetBytes(Uri.UnescapeDataString(pair.Substring(eq + 1)));
                }
                return fields;
            }
            byte[] mark = Encoding.ASCII.GetBytes("\r\n--" + type.Substring(at + 9).Trim('"'));
            ReadOnlySpan<byte> rest = body;
            rest = rest.Slice(rest.IndexOf(mark.AsSpan(2)) + mark.Length - 2);
            for (int end; (end = rest.IndexOf(mark)) >= 0; rest = rest.Slice(end + mark.Length))
            {
                ReadOnlySpan<byte> part = rest.Slice(0, end);
                int head = part.IndexOf("\r\n\r\n"u8);
                string headers = Encoding.UTF8.GetString(part.Slice(0, head));
                int n = headers.IndexOf("name=\"", StringComparison.Ordinal) + 6;
                fields[headers.Substring(n, headers.IndexOf('"', n) - n)] = part.Slice(head + 4).ToArray();
            }
            return fields;
        }

        // ---- TCP: frames, the hub and the services ----

        void AcceptLinks()
        {
            while (running)
            {
                TcpClient link;
                try { link = tcp.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (links)
                    links.Add(link);
                new Thread(() => Serve(link)) { IsBackground = true, Name = "Server link" }.Start();
            }
        }

        sealed class Link
        {
            public NetworkStream Stream;
            public long Session;
            public bool LoggedIn;
            public readonly HashSet<int> Services = new HashSet<int>();
            // The game each mixed group's service logged in for (01 + game).
            public readonly Dictionary<int, int> MixedGames = new Dictionary<int, int>();
        }

        void Serve(TcpClient client)
        {
            Link link = new Link { Stream = client.GetStream() };
            Log("link from " + client.Client.RemoteEndPoint);
            try
            {
                client.ReceiveTimeout = 60000;
                while (running)
                {
                    byte[] head = Read(link.Stream, 4);
                    int length = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
                    if (length < 2)
                        break;
                    byte[] body = Read(link.Stream, length);
                    int service = body[0] << 8 | body[1];
                    byte[] payload = new byte[length - 2];
                    Array.Copy(body, 2, payload, 0, payload.Length);
                    if (!(service == 0 ? Hub(link, payload) : Receive(link, service, payload)))
                        break;
                }
            }
            catch (Exception) { }
            lock (game64Seats)
                game64Seats.Remove(link);
            lock (dralanoPlayers)
                dralanoPlayers.Remove(link);
            Log("link closed");
            client.Close();
            lock (links)
                links.Remove(client);
        }

        static byte[] Read(NetworkStream stream, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return data;
        }

        static void Send(Link link, int service, params byte[][] parts)
        {
            int length = 2;
            foreach (byte[] p in parts) length += p.Length;
            byte[] frame = new byte[4 + length];
            frame[0] = (byte)(length >> 24); frame[1] = (byte)(length >> 16); frame[2] = (byte)(length >> 8); frame[3] = (byte)length;
            frame[4] = (byte)(service >> 8); frame[5] = (byte)service;
            int at = 6;
            foreach (byte[] p in parts) { Array.Copy(p, 0, frame, at, p.Length); at += p.Length; }
            lock (link)
                link.Stream.Write(frame, 0, frame.Length);
        }

        static byte[] U16(int value) { return new byte[] { (byte)(value >> 8), (byte)value }; }

        static byte[] U32(long value) { return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

        static byte[] U64(long value)
        {
            byte[] b = new byte[8];
            for (int i = 0; i < 8; i++) b[i] = (byte)(value >> (56 - 8 * i));
            return b;
        }

        static byte[] Text(string s)
        {
            byte[] t = Encoding.Unicode.GetBytes(s);
            byte[] b = new byte[2 + t.Length];
            U16(t.Length).CopyTo(b, 0);
            t.CopyTo(b, 2);
            return b;
        }

        // Hub frames (service 0); false ends the link.
        bool Hub(Link link, byte[] p)
        {
            if (p.Length == 0)
                return true;
            int service = p.Length >= 3 ? p[1] << 8 | p[2] : 0;
            switch (p[0])
            {
                case 0x00:
                    if (p.Length < 10 || p[1] != 99)
                        return false;
                    long session = 0;
                    for (int i = 2; i < 10; i++) session = session << 8 | p[i];
                    bool resumed;
                    lock (sessions)
                        resumed = session != 0 && sessions.ContainsKey(session);
                    link.Session = resumed ? session : 0;
                    link.LoggedIn = resumed;
                    Log("hello, session " + (resumed ? "resumed" : "new"));
                    Send(link, 0, new byte[] { 0x00, 99, (byte)(resumed ? 1 : 0) });
                    return true;
                case 0x01:
                    if (p.Length < 3)
                        return true;
                    link.Services.Add(service);
                    Log("service " + service + " opened");
                    Send(link, 0, new byte[] { 0x02 }, U16(service));
                    ServiceOpened(link, service);
                    return true;
                case 0x04:
                    if (p.Length < 3)
                        return true;
                    Log("service " + service + " closed: " + Encoding.Unicode.GetString(p, 3, (p.Length - 3) & ~1));
                    link.Services.Remove(service);
                    if (service == MainService + 64)
                        lock (game64Seats)
                            game64Seats.Remove(link);
                    if (service != MainService)
                        return true;
                    lock (sessions)
                        sessions.Remove(link.Session);
                    return false;
                case 0x05:
                    Send(link, 0, new byte[] { 0x05 });
                    return true;
                default:
                    return true;
            }
        }

        // A service's frame; false ends the link.
        bool Receive(Link link, int service, byte[] p)
        {
            if (service == MainService)
            {
                if (p.Length >= 3 && p[0] == 0 && p[1] == 0xF0 && p[2] == 0x01)
                    Login(link, p);
                else if (link.LoggedIn && p.Length >= 4 && p[0] == 0 && p[1] == 0x11 && p[2] >= 2 && p[2] <= 4)
                    Chat(link, p);
                else if (link.LoggedIn && p.Length >= 2 && p[0] == 0 && p[1] == 0x12)
                    JoinChannel(link, p);
                else if (link.LoggedIn && p.Length >= 4 && p[0] == 0 && p[1] == 0x31)
                    PlayerInfo(link, p);
                else if (link.LoggedIn && p.Length >= 3 && p[0] == 0 && p[1] == 0x60)
                    GoldPig(link, p);
                else if (link.LoggedIn && p.Length >= 3 && p[0] == 0 && p[1] == 121 && (p[2] == 1 || p[2] == 2))
                    Follow(link, p);
                else if (link.LoggedIn && p.Length >= 3 && p[0] == 0 && p[1] == 170)
                    MailRequest(link, p);
                else if (p.Length >= 2)
                    Log("main " + p[0] + "," + p[1] + (p.Length > 2 ? "," + p[2] : string.Empty) + " (" + p.Length + " bytes) taken");
                return true;
            }
            if (!link.LoggedIn || !link.Services.Contains(service) || p.Length == 0)
                return true;
            bool mixed = Array.IndexOf(MixedGroups, service - MainService) >= 0;
            switch (p[0])
            {
                case 1:
                    if (!mixed || p.Length < 3)
                        goto default;
                    // The mixed login: the group's service now plays that game; the answer 7 is
                    // the reserve data of a single machine (no machine held, 4-byte number 0).
                    link.MixedGames[service] = p[1] << 8 | p[2];
                    Log("game service " + service + ": mixed login of game " + link.MixedGames[service]);
                    Send(link, service, new byte[] { 7, 0, 0, 0, 0 });
                    break;
                case 11:
                    if (p.Length >= 2)
                        Seat(link, service, mixed, p);
                    break;
                case 42:
                    if (service != MainService + DralanoGame || p.Length < 3)
                        goto default;
                    DralanoEntry(link, service, Encoding.Unicode.GetString(p, 3, Math.Min(p[1] << 8 | p[2], p.Length - 3)));
                    break;
                case 7:
                    if (p.Length != 5)
                        goto default;
                    Exchange(link, service, p[1] << 24 | p[2] << 16 | p[3] << 8 | p[4]);
                    break;
                case 12:
                    Log("game service " + service + ": seat left" + (p.Length > 1 && p[1] == 1 ? ", kept" : string.Empty));
                    if (service == MainService + 64)
                        lock (game64Seats)
                            game64Seats.Remove(link);
                    Send(link, service, new byte[] { 12 });
                    break;
                default:
                    Log("game service " + service + ": command " + p[0] + " taken");
                    break;
            }
            return true;
        }

        // ---- Silver exchange ----

        // The silver a star coin buys: 100, as the client's gold-to-silver page counts it
        // (Game02.ExchangeSilver); the count asked for is 1 to 100, as MachineSelector's prompt
        // "兌換銀幣:請輸入星幣數量[1:100]" states.
        const int SilverPerStarCoin = 100, MaxExchange = 100;

        // A game service's `07 count(4)` (MachineSelector.sendExchangeSilverCoin, which then waits
        // for the lobby's money or a message): the account's money less count, its silver more
        // count × 100, sent as `00 21 money(8) silver(8)`; a count out of 1 to 100 or above the
        // money is refused with the message `00 66 title(2) text` (title 0; the text is a system
        // message's number or words): 102180 ("金幣不足，無法兌換銀幣"), or for a count out of range
        // "數量錯誤", the client's own words for a wrong count.
        void Exchange(Link link, int service, int count)
        {
            long newMoney, newSilver;
            bool refused;
            lock (this)
            {
                refused = count < 1 || count > MaxExchange || count > money;
                if (!refused)
                {
                    money -= count;
                    silver += (long)count * SilverPerStarCoin;
                }
                newMoney = money;
                newSilver = silver;
            }
            Log("game service " + service + ": exchange of " + count + " star coins " + (refused ? "refused" : "done, money " + newMoney + ", silver " + newSilver));
            if (refused)
                Send(link, MainService, new byte[] { 0, 102, 0, 0 }, Encoding.Unicode.GetBytes(count >= 1 && count <= MaxExchange ? "102180" : "數量錯誤"));
            else
                Send(link, MainService, new byte[] { 0, 0x21 }, U64(newMoney), U64(newSilver));
        }

        // ---- Seat entry ----

        // Services 60000 + these are the mixed groups (GameFramework.MixGameServiceIDs).
        static readonly int[] MixedGroups = { 898, 899 };

        // Games whose code takes its entry from answer 111 (NewGameInitialData); the mixed groups'
        // games do too. 55, 57 and 62 are Galnevik, Peldetix and Lanririo (README, "Wire format").
        static readonly int[] NewEntryGames = { 10, 39, 48, 54, 55, 57, 58, 59, 62, 66 };

        // Evdevia is game 63 here (README, "Wire format"): a multi-ratio machine, whose entry
        // 11 ratio(2) asks for the bet ratio its answer 11 carries.
        const int EvdeviaGame = 63;

        // The length of answer 11: Game24's layout, the longest that a reader of it takes.
        const int SeatAnswerLength = 102;

        // Game64's tables (chosen here) and the table each link sits at.
        const int Game64Tables = 6;
        readonly Dictionary<Link, int> game64Seats = new Dictionary<Link, int>();

        // Game64: when its service opens, its table list `01 count people(2)...`, the people of a
        // table being the links that sit there. A single machine outside the mixed groups (a game
        // of answer 111 but Game10, whose seats MachineSelector reads as a seat map): when its
        // service opens, the reserve data of no machine held (2-byte number 0), which turns the
        // single machine's Enter button on; so does Evdevia's multi-ratio machine.
        void ServiceOpened(Link link, int service)
        {
            int game = service - MainService;
            if (game == 64)
            {
                int[] people = new int[Game64Tables + 1];
                lock (game64Seats)
                    foreach (int table in game64Seats.Values)
                        if (table <= Game64Tables)
                            people[table]++;
                byte[] list = new byte[2 + 2 * Game64Tables];
                list[0] = 1;
                list[1] = Game64Tables;
                for (int table = 1; table <= Game64Tables; table++)
                    U16(people[table]).CopyTo(list, 2 * table);
                Log("game service " + service + ": " + Game64Tables + " tables listed");
                Send(link, service, list);
                return;
            }
            if (game == 10 || Array.IndexOf(NewEntryGames, game) < 0 && game != EvdeviaGame)
                return;
            Log("game service " + service + ": no machine held");
            Send(link, service, new byte[] { 7, 0, 0 });
        }

        // The board a fresh machine shows in answer 111, where the game's reader needs one: Game54
        // takes a one-byte "no layout" block, Galnevik a 5 x 4 board, Galrimex a 5 x 3 board.
        static byte[] Board(int game)
        {
            int cells = game == 54 ? 1 : game == 55 ? 20 : game == 58 ? 15 : 0;
            byte[] board = new byte[2 + cells];
            U16(cells).CopyTo(board, 0);
            return board;
        }

        // 11 hi lo (a seat), 11 b (a single machine: the stand-in gives machine 1; b is 1 for
        // silver, 2 on a mixed group), Game11's 11 group seat 1 and the table games' 11 table; the
        // answer's layout is the game's (README, "Wire format").
        void Seat(Link link, int service, bool mixed, byte[] p)
        {
            int game = service - MainService;
            if (mixed)
                link.MixedGames.TryGetValue(service, out game);
            if (game == 11 || game == 27 || game == 43 || game == 64)
            {
                Log("game service " + service + ": table or seat " + (game == 11 && p.Length >= 3 ? (p[1] - 1) * 8 + p[2] : p[1]) + " entered");
                if (game == 64)
                    lock (game64Seats)
                        game64Seats[link] = p[1];
                Send(link, service, TableAnswer(game));
                return;
            }
            bool single = p.Length == 2 || game == EvdeviaGame;
            int machine = single ? 1 : p[1] << 8 | p[2];
            Log("game service " + service + ": game " + game + ", machine " + machine + " entered");
            if (mixed || Array.IndexOf(NewEntryGames, game) >= 0)
            {
                // Enter_Success: the coin type (1 silver), the machine in 4 bytes on a mixed group
                // and 3 elsewhere, the board; the history blocks are left out (read as zero).
                byte[] head = { 111, (byte)(single && p[1] == (mixed ? 2 : 1) ? 1 : 0), (byte)(machine >> 24), (byte)(machine >> 16), (byte)(machine >> 8), (byte)machine };
                Send(link, service, mixed ? head : new byte[] { head[0], head[1], head[3], head[4], head[5] }, Board(game));
                return;
            }
            // Evdevia's EnterGame_Success: the machine, the bet ratio asked for, no replay, hammer
            // 0 and the three reels at 0.
            if (game == EvdeviaGame)
            {
                Send(link, service, new byte[] { 11 }, U16(machine), new byte[] { p[1], p[2], 0, 0, 0, 0, 0 });
                return;
            }
            // EnterGame_Success: the machine in 2 bytes, then the game's fields, zero (no round in
            // play, no jackpot, no history) but game 12's money at byte 9.
            byte[] answer = new byte[SeatAnswerLength];
            answer[0] = 11;
            U16(machine).CopyTo(answer, 1);
            if (game == 12)
                U32(money).CopyTo(answer, 9);
            Send(link, service, answer);
            if (game == DralanoGame)
                DralanoLists(link, service);
        }

        // Dralano is game 52: its scheduled bosses (name, open time, max HP, max players) and its
        // rooms (name, game, boss, max HP, HP, max players), chosen here (README, "Seat entry"); a
        // room's players are the links that entered it, until they enter another or the link ends.
        const int DralanoGame = 52;
        static readonly (string Name, string Open, int MaxHP, int MaxPlayers)[] DralanoBosses =
            { ("Dragon", "20:00", 5000000, 30), ("Golem", "22:00", 2000000, 1) };
        static readonly (string Name, int Game, string Boss, int MaxHP, int HP, int MaxPlayers)[] DralanoRooms =
        {
            ("Slime Den", 50, "Slime", 100000, 100000, 10), ("Dragon 1", 14, "Dragon", 5000000, 5000000, 30),
            ("Golem 1", 50, "Golem", 2000000, 2000000, 1), ("Dragon 2", 14, "Dragon", 5000000, 0, 30),
        };
        readonly Dictionary<Link, string> dralanoPlayers = new Dictionary<Link, string>();

        int DralanoPlayers(string room)
        {
            int players = 0;
            lock (dralanoPlayers)
                foreach (string entered in dralanoPlayers.Values)
                    if (entered == room)
                        players++;
            return players;
        }

        // After Dralano's seat answer: the boss list `40 count(1)` and the room list `41 count(2)`.
        void DralanoLists(Link link, int service)
        {
            List<byte[]> bosses = new List<byte[]> { new byte[] { 40, (byte)DralanoBosses.Length } };
            foreach (var boss in DralanoBosses)
                bosses.AddRange(new[] { Text(boss.Name), Text(boss.Open), U32(boss.MaxHP), U16(boss.MaxPlayers) });
            Send(link, service, bosses.ToArray());
            List<byte[]> rooms = new List<byte[]> { new byte[] { 41 }, U16(DralanoRooms.Length) };
            foreach (var room in DralanoRooms)
                rooms.AddRange(new[] { Text(room.Name), new byte[] { (byte)room.Game }, U32(room.MaxHP), U32(room.HP), U16(room.MaxPlayers), U16(DralanoPlayers(room.Name)) });
            Send(link, service, rooms.ToArray());
            Log("game service " + service + ": " + DralanoBosses.Length + " bosses and " + DralanoRooms.Length + " rooms listed");
        }

        // A room's entry `42 name`: `42 1 boss maxHP(4) HP(4)` from its room, `42 0` for a room
        // that is full, whose boss is dead or that is not listed.
        void DralanoEntry(Link link, int service, string name)
        {
            foreach (var room in DralanoRooms)
                if (room.Name == name && room.HP > 0 && DralanoPlayers(name) < room.MaxPlayers)
                {
                    lock (dralanoPlayers)
                        dralanoPlayers[link] = name;
                    Log("game service " + service + ": room " + name + " entered");
                    Send(link, service, new byte[] { 42, 1 }, Text(room.Boss), U32(room.MaxHP), U32(room.HP));
                    return;
                }
            Log("game service " + service + ": room " + name + " refused");
            Send(link, service, new byte[] { 42, 0 });
        }

        // Game11: 25 card numbers, 12 bytes of lights and level (none), the 4-byte money. Game27:
        // state 2 (no round open), count-down 0, no bets, no past rounds. Game43: player code 0,
        // table flag 0, bet limit 1, no pluses, step 0 (waiting to start). Game64: state 1
        // (success), no players, 17 past results of three empty dice (5 + 5*6 + 5*36 = 215) and
        // stage 255 (waiting for the next round).
        byte[] TableAnswer(int game)
        {
            if (game == 27)
                return new byte[] { 11, 2, 0, 0, 0 };
            if (game == 43)
                return new byte[] { 11, 0, 0, 1, 0, 0, 0, 0 };
            if (game == 64)
            {
                byte[] table = new byte[1 + 1 + 2 + 17 + 1];
                table[0] = 11;
                table[1] = 1;
                for (int i = 4; i < 21; i++)
                    table[i] = 5 + 5 * 6 + 5 * 36;
                table[21] = 255;
                return table;
            }
            byte[] answer = new byte[1 + 25 + 12 + 4];
            answer[0] = 11;
            for (int i = 1; i <= 25; i++)
                answer[i] = (byte)i;
            U32(money).CopyTo(answer, 38);
            return answer;
        }

        // 00 F0 01 platform, then length-prefixed UTF-16 fields: version, machine id, app name,
        // instant-play id; the account-type byte; account, password, third-party id, web key, app
        // id, app key, FCM token.
        void Login(Link link, byte[] p)
        {
            int at = 4;
            string[] head = new string[4];
            for (int i = 0; i < 4; i++) head[i] = Field(p, ref at);
            int type = at < p.Length ? p[at++] : -1;
            string acc = Field(p, ref at);
            string pwd = Field(p, ref at);
            Log("login of '" + acc + "' (type " + type + ", version " + head[0] + ", app " + head[2] + ")");
            if (type != 100 || acc != account || pwd != password)
            {
                string why = type != 100 ? "This server takes account logins only." : "Wrong account or password for '" + acc + "'.";
                Log("login refused: " + why);
                Send(link, MainService, new byte[] { 0, 2 }, U16(LoginTitleId), Encoding.Unicode.GetBytes(why));
                return;
            }
            long session;
            lock (sessions)
            {
                do session = Random.Shared.NextInt64(1, long.MaxValue); while (sessions.ContainsKey(session));
                sessions[session] = acc;
            }
            link.Session = session;
            link.LoggedIn = true;
            link.Services.Add(MainService);
            Log("login accepted, session " + session.ToString("X16"));
            Send(link, MainService, new byte[] { 0, 1 }, U64(session));

            // Basic info: sex, level, rank, money, silver, games still running for the player, the
            // "account\tname\tphoto" text and the server's clock.
            Send(link, MainService, new byte[] { 0, 3, Sex }, U16(Level), new byte[] { Rank }, U64(money), U64(silver), new byte[] { 0 },
                Text(acc + "\t" + acc + "\t"), U64(DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
            byte[][] enable = new byte[games.Count + 2][];
            enable[0] = new byte[] { 0, 32 };
            enable[1] = U16(games.Count);
            for (int i = 0; i < games.Count; i++) enable[i + 2] = U16(games[i]);
            Send(link, MainService, enable);
            Log("sent basic info and " + games.Count + " games to enable");
            SendChannel(link, 5);
            Send(link, 0, new byte[] { 0x02 }, U16(MailService));
            Log("service " + MailService + " (mail) connected");
        }

        static string Field(byte[] p, ref int at)
        {
            if (at + 2 > p.Length)
                return string.Empty;
            int length = p[at] << 8 | p[at + 1];
            at += 2;
            length = Math.Min(length, p.Length - at);
            string s = Encoding.Unicode.GetString(p, at, length);
            at += length;
            return s;
        }

        // ---- Chat and channels (README, "Main service packets") ----

        static readonly string[] Channels = { "Channel 1", "Channel 2", "Channel 3" };

        // The channel the account is in (its one player).
        volatile string channel = Channels[0];

        // 00 12 sub with every channel and its count (5 the list, 6 the counts), then 00 12 02 the
        // account's channel and its player record.
        void SendChannel(Link link, byte sub)
        {
            var parts = new List<byte[]> { new byte[] { 0, 0x12, sub } };
            foreach (string name in Channels)
            {
                parts.Add(Text(name));
                parts.Add(U16(name == channel ? 1 : 0));
            }
            Send(link, MainService, parts.ToArray());
            Send(link, MainService, new byte[] { 0, 0x12, 2 }, Text(channel), new byte[] { 0, 0 }, Text(account), Text(string.Empty));
            Log("account in channel " + channel);
        }

        // 00 12 "name,password" (UTF-16LE, no count): a listed channel is joined, its password
        // ignored (no channel is locked).
        void JoinChannel(Link link, byte[] p)
        {
            string name = Encoding.Unicode.GetString(p, 2, (p.Length - 2) & ~1).Split(',')[0];
            if (Array.IndexOf(Channels, name) < 0)
            {
                Log("join of channel '" + name + "' taken: no such channel");
                return;
            }
            channel = name;
            SendChannel(link, 6);
        }

        // 00 11 type [string target when 3] unit: the line goes back to its sender as 00 11 type,
        // the account's name (and the whisper's target), ":" and the unit, and the end of the line.
        // A gold pig unit (100) comes back as a gold pig line, type 6 in a channel, 7 a whisper; a
        // voice unit (07 name) with the url the client's reader takes after the name (empty).
        void Chat(Link link, byte[] p)
        {
            int at = 3;
            var parts = new List<byte[]> { new byte[] { 0, 0x11, p[2], 1, 255, 255, 255 }, Text(account) };
            if (p[2] == 3)
            {
                parts.Add(new byte[] { 1, 255, 255, 255 });
                parts.Add(Text(Field(p, ref at)));
            }
            if (p[2] != 4 && at < p.Length && p[at] == 100)
                parts[0][2] = (byte)(p[2] == 3 ? 7 : 6);
            parts.Add(new byte[] { 3, 255, 255, 255 });
            parts.Add(Text(":"));
            // The client's words are 03 string; the line's are 03 r g b string (white).
            if (at < p.Length && p[at] == 3)
            {
                parts.Add(new byte[] { 3, 255, 255, 255 });
                at++;
            }
            parts.Add(p.AsSpan(at).ToArray());
            if (at < p.Length && p[at] == 7)
                parts.Add(new byte[] { 0, 0 });
            parts.Add(new byte[] { 0 });
            Log("chat line of type " + parts[0][2] + " sent back");
            Send(link, MainService, parts.ToArray());
        }

        // ---- Follow (README, "Main service packets", 121) ----

        // No other player is online here: a random follow (02) finds none, `00 79 02 00`; the
        // follow of a name (01 and the name, UTF-16LE to the end) fails, `00 79 01 00` and the name.
        void Follow(Link link, byte[] p)
        {
            string name = p[2] == 1 ? Encoding.Unicode.GetString(p, 3, p.Length - 3) : string.Empty;
            Log("follow " + p[2] + (name.Length > 0 ? " of " + name : string.Empty) + " refused: no other player online");
            Send(link, MainService, new byte[] { 0, 121, p[2], 0 }, Encoding.Unicode.GetBytes(name));
        }

        // ---- Player info (README, "Main service packets", 0x31) ----

        // 00 31 string name: the account's info (its basic info's level, rank, sex and money) or a
        // gold pig player's (chosen here: level 30, rank 0, sex 1, no money), platform 1, no ratios
        // and no achievements: `00 31 1 level(2) rank sex money(8) string name 00 00`. Other names get
        // no answer (the request is logged as taken).
        void PlayerInfo(Link link, byte[] p)
        {
            int at = 2;
            string name = Field(p, ref at);
            bool known;
            lock (this)
                known = Pigs().ContainsKey(name);
            Log("main 0,49,0 (" + p.Length + " bytes) taken" + (known ? ", player info of " + name + " answered" : string.Empty));
            if (!known)
                return;
            bool own = name == account;
            Send(link, MainService, new byte[] { 0, 0x31, 1 }, U16(own ? Level : 30), new byte[] { own ? Rank : (byte)0, own ? Sex : (byte)1 },
                U64(own ? money : 0), Text(name), new byte[] { 0, 0 });
        }

        // ---- Gold pig (README, "Main service packets", 0x60) ----

        // The helps a player may give (the server's run is one day).
        const int PigStamina = 5;

        // Each player's pig, the names that helped it: the account's and ten other players' (chosen
        // here), who have each helped the account's, so it is a gold pig (ten hearts).
        Dictionary<string, List<string>> pigs;

        // The pigs, made on first use (under the lock).
        Dictionary<string, List<string>> Pigs()
        {
            if (pigs == null)
            {
                pigs = new Dictionary<string, List<string>> { [account] = new List<string>() };
                for (int i = 1; i <= 10; i++)
                {
                    pigs["Player " + i] = new List<string>();
                    pigs[account].Add("Player " + i);
                }
            }
            return pigs;
        }

        // The helps a player gave: the pigs it is a helper (a heart) of.
        int Used(string name)
        {
            int used = 0;
            foreach (List<string> helpers in pigs.Values)
                used += helpers.Contains(name) ? 1 : 0;
            return used;
        }

        static byte[] U24(int value) { return new byte[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

        // 00 60 01 own info, 04 name another's: stamina(3) used(3) count(3) and the helpers' names
        // (another's after 01 and its name). 03 cashes in the own gold pig: 01 and its hearts in
        // silver (10000 a heart, as the client counts it), the pig emptied. 02 name helps a pig: the
        // account becomes its helper (a heart), once a pig, as stamina allows. A refusal: 00 text.
        void GoldPig(Link link, byte[] p)
        {
            int at = 3;
            string name = p[2] == 2 || p[2] == 4 ? Field(p, ref at) : account;
            string refusal = null;
            var answer = new List<byte[]> { new byte[] { 0, 0x60, p[2] } };
            lock (this)
            {
                List<string> helpers;
                if (p[2] < 1 || p[2] > 4)
                {
                    Log("main 0,96," + p[2] + " (" + p.Length + " bytes) taken");
                    return;
                }
                if (!Pigs().TryGetValue(name, out helpers))
                    refusal = "No such player";
                else if (p[2] == 1 || p[2] == 4)
                {
                    if (p[2] == 4)
                        answer.AddRange(new[] { new byte[] { 1 }, Text(name) });
                    answer.AddRange(new[] { U24(PigStamina), U24(Used(name)), U24(helpers.Count) });
                    foreach (string helper in helpers)
                        answer.Add(Text(helper));
                }
                else if (p[2] == 3 && helpers.Count < 10)
                    refusal = "The pig needs 10 hearts";
                else if (p[2] == 3)
                {
                    answer.AddRange(new[] { new byte[] { 1 }, U32(helpers.Count * 10000L) });
                    helpers.Clear();
                }
                else if (helpers.Contains(account))
                    refusal = "Already helped";
                else if (Used(account) >= PigStamina)
                    refusal = "No stamina left";
                else
                {
                    helpers.Add(account);
                    answer.Add(new byte[] { 1 });
                }
            }
            if (refusal != null)
                answer.AddRange(new[] { new byte[] { 0 }, Text(refusal) });
            Log("gold pig " + p[2] + " of " + name + (refusal != null ? " refused: " + refusal : " answered"));
            Send(link, MainService, answer.ToArray());
        }

        // ---- Mail (README, "Main service packets", 170) ----

        // The mail service, a service of the server's side: connected (02 60903) once the account
        // has logged in, as the lobby's mailbox waits for it before it asks for its mail. The mail
        // requests and answers go on the main service.
        public const int MailService = MainService + 903;

        // The sender of the server's own mail, an official sender (type 1, the helper).
        public const string MailSender = "DorleNex Online";

        sealed class Mail
        {
            public long Stid;
            public string Sender, Title, Content;
            public DateTime Deadline;
            public bool Read;
        }

        // The account's mailbox: a welcome mail from the start, then the mail the account sends
        // itself; a mail keeps 30 days.
        readonly List<Mail> mailbox;
        long lastStid;

        Mail NewMail(string sender, string title, string content)
        {
            return new Mail { Stid = ++lastStid, Sender = sender, Title = title, Content = content, Deadline = DateTime.Now.AddDays(30) };
        }

        // A mail: `00 AA 01 stid(LE8) sender deadline(LE8 FileTime) title content link itemType(2)
        // itemCount(4) status(1)`, with no link and no item.
        static byte[][] MailPacket(Mail m)
        {
            return new[] { new byte[] { 0, 170, 1 }, BitConverter.GetBytes(m.Stid), Text(m.Sender), BitConverter.GetBytes(m.Deadline.ToFileTime()),
                Text(m.Title), Text(m.Content), Text(string.Empty), new byte[6], new byte[] { (byte)(m.Read ? 1 : 0) } };
        }

        // A string of a mail request: its byte count (LE4) and UTF-16LE text.
        static string LeText(byte[] p, ref int at)
        {
            int length = at + 4 <= p.Length ? Math.Clamp(BitConverter.ToInt32(p, at), 0, p.Length - at - 4) : 0;
            string s = Encoding.Unicode.GetString(p, Math.Min(at + 4, p.Length), length);
            at += 4 + length;
            return s;
        }

        // 00 AA sub: 1 the mailbox, a packet a mail (above); 2 stid(LE8) reads a mail → `02 stid 01
        // ""`, an unknown one `02 stid 01 "No such mail"`; 3 stid deletes it → `03 stid`; 6 deletes
        // the read ones → `06 01 ""`; 4 sends one (strings addressee, title, content, itemType(LE4),
        // amount(LE double)) → `04 01 ""` and, to the account itself, the mail as 01, or `04 00`
        // and why (another name, more money than the account has); 101 the official senders →
        // `65 01 "DorleNex Online"`. Other subs get no answer.
        void MailRequest(Link link, byte[] p)
        {
            byte sub = p[2];
            long stid = p.Length >= 11 ? BitConverter.ToInt64(p, 3) : 0;
            var answers = new List<byte[][]>();
            lock (this)
            {
                Mail mail = mailbox.Find(m => m.Stid == stid);
                if (sub == 1)
                    foreach (Mail m in mailbox)
                        answers.Add(MailPacket(m));
                else if (sub == 2 && p.Length >= 11)
                {
                    if (mail != null)
                        mail.Read = true;
                    answers.Add(new[] { new byte[] { 0, 170, 2 }, BitConverter.GetBytes(stid), new byte[] { 1 }, Text(mail != null ? string.Empty : "No such mail") });
                }
                else if (sub == 3 && mail != null)
                {
                    mailbox.Remove(mail);
                    answers.Add(new[] { new byte[] { 0, 170, 3 }, BitConverter.GetBytes(stid) });
                }
                else if (sub == 6)
                {
                    mailbox.RemoveAll(m => m.Read);
                    answers.Add(new[] { new byte[] { 0, 170, 6, 1 }, Text(string.Empty) });
                }
                else if (sub == 4)
                {
                    int at = 3;
                    string to = LeText(p, ref at), title = LeText(p, ref at), content = LeText(p, ref at);
                    double amount = at + 12 <= p.Length ? BitConverter.ToDouble(p, at + 4) : 0;
                    string refusal = to != account ? "No player named " + to : amount > money ? "Not enough money" : null;
                    answers.Add(new[] { new byte[] { 0, 170, 4, (byte)(refusal == null ? 1 : 0) }, Text(refusal ?? string.Empty) });
                    if (refusal == null)
                    {
                        mailbox.Add(NewMail(account, title, content));
                        answers.Add(MailPacket(mailbox[mailbox.Count - 1]));
                    }
                }
                else if (sub == 101)
                    answers.Add(new[] { new byte[] { 0, 170, 101, 1 }, Text(MailSender) });
                Log("mail " + sub + ", " + answers.Count + " sent back, " + mailbox.Count + " in the mailbox");
            }
            foreach (byte[][] answer in answers)
                Send(link, MainService, answer);
        }
    }

    public static class Program
    {
        // Server <account> <password> [--http 8080] [--tcp 9580] [--games 7,8,...] [--src DIR]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Server <account> <password> [--http 8080] [--tcp 9580] [--games 7,8,...] [--src DIR]");
                return 2;
            }
            int httpPort = 8080, tcpPort = 9580;
            string src = null, gameList = null;
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http": httpPort = int.Parse(args[i + 1]); break;
                    case "--tcp": tcpPort = int.Parse(args[i + 1]); break;
                    case "--games": gameList = args[i + 1]; break;
                    case "--src": src = args[i + 1]; break;
                }
            }
            src = src ?? FindSrc();
            if (src == null)
            {
                Console.Error.WriteLine("Server: src/Data/SystemTxt.txt not found; run from the repository or give --src");
                return 2;
            }
            using (StandInServer server = new StandInServer(args[0], args[1], File.ReadAllText(Path.Combine(src, "Data", "SystemTxt.txt")),
                gameList != null ? ParseGames(gameList) : GameFolders(src), httpPort, tcpPort))
            {
                server.Start();
                using (ManualResetEvent stop = new ManualResetEvent(false))
                {
                    Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                    stop.WaitOne();
                }
            }
            return 0;
        }

        static string FindSrc()
        {
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Data", "SystemTxt.txt")))
                    return Path.Combine(d.FullName, "src");
            return null;
        }

        static List<int> ParseGames(string list)
        {
            List<int> ids = new List<int>();
            foreach (string s in list.Split(',', StringSplitOptions.RemoveEmptyEntries))
                ids.Add(int.Parse(s.Trim()));
            return ids;
        }

        // The games of the client's src/GameNN folders.
        public static List<int> GameFolders(string src)
        {
            List<int> ids = new List<int>();
            foreach (string dir in Directory.GetDirectories(src, "Game*"))
            {
                int id;
                if (int.TryParse(Path.GetFileName(dir).Substring(4), out id) && id > 0 && !ids.Contains(id))
                    ids.Add(id);
            }
            ids.Sort();
            return ids;
        }
    }
}

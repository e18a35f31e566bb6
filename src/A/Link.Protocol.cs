using System;
using System.Collections.Generic;
using System.Text;

namespace A
{
   /// <summary>
   /// The link itself: one TCP connection to a server of the table, framed by TcpSocket, carrying the hub
   /// (service 0) and every service by its code. Tick runs on the worker thread; the calls the
   /// main thread makes (Start, Stop, End, OpenService, CloseService, Send, ReleaseHeldPackets)
   /// only queue work or close the socket. States: Idle, Connecting, HelloSent, Online, and
   /// WaitingToReconnect before a reconnect. The wire format is the README's "Wire format" section.
   /// </summary>
   public sealed partial class Link
   {
      private const int ConnectTimeout = 5000;
      private const int HelloTimeout = 10000;
      private const int AliveInterval = 15000;

      private const byte HubHello = 0x00;
      private const byte HubOpen = 0x01;
      private const byte HubConnected = 0x02;
      private const byte HubDisconnecting = 0x03;
      private const byte HubDisconnected = 0x04;
      private const byte HubAlive = 0x05;
      private const byte HubGroup = 0x06;

      private Queue<byte[]> outgoing = new Queue<byte[]>();

      /// <summary>
      /// The hello sent on every new link: 00 63 and the 8-byte session id the login reply gave
      /// (all zero before it).
      /// </summary>
      public byte[] fingerPrint
      {
         get { return this.hello; }
         set { this.hello = value; }
      }

      private void SetState(State state)
      {
         this.state = state;
      }

      /// <summary>
      /// Replaces the server table with the entries of the list: "host:port" (port 9580 when
      /// left out), separated by commas, semicolons or white space. A list without one usable
      /// entry keeps the table as it is.
      /// </summary>
      private void SetServerList(ByteArray serverList)
      {
         string[] entries = Encoding.ASCII.GetString(serverList.ToArray()).Split(new char[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
         List<ServerAddress> servers = new List<ServerAddress>();
         foreach (string entry in entries)
         {
            int colon = entry.LastIndexOf(':');
            int port = 9580;
            if (colon >= 0 && !int.TryParse(entry.Substring(colon + 1), out port))
               continue;
            string host = colon >= 0 ? entry.Substring(0, colon) : entry;
            if (host.Length > 0)
               servers.Add(new ServerAddress(host, port));
         }
         if (servers.Count == 0)
            return;
         this.servers.Clear();
         foreach (ServerAddress server in servers)
            this.servers.Add(server.GetHost(), server.GetPort());
      }

      /// <summary>
      /// Queues one packet for the service code. False when no link is wanted (before Start,
      /// after Stop or after giving up); while the link is down the packet waits for it.
      /// </summary>
      public bool Send(int service, ByteArray data)
      {
         lock (this.stateLock)
         {
            if (this.state == State.Idle)
               return false;
         }
         this.Queue(TcpSocket.Frame(service, data.ToArray()));
         return true;
      }

      /// <summary>
      /// Called once the system texts are loaded. The constructor reads what the transport needs
      /// from them (message 12189), so there is nothing left to do here.
      /// </summary>
      public static void OnSystemTextsLoaded()
      {
      }

      /// <summary>
      /// Releases the main-service event packets (00 0B ..) held back while a game service is
      /// open: each goes to the main service on the next graphic tick.
      /// </summary>
      public void ReleaseHeldPackets()
      {
         List<HeldPacket> held = new List<HeldPacket>();
         lock (this.heldPackets)
         {
            while (this.heldPackets.Count > 0)
               held.Add(this.heldPackets.Dequeue());
         }
         foreach (HeldPacket packet in held)
            this.packetHandler?.Invoke(packet.service, packet.payload);
      }

      /// <summary>
      /// Drops the link and the session without notice and connects afresh.
      /// </summary>
      public void Start()
      {
         lock (this.stateLock)
         {
            this.Reset();
            this.failedAttempts = 0;
            this.SetState(State.Connecting);
         }
      }

      /// <summary>
      /// Drops the link and the session without notice; nothing is sent again until Start.
      /// </summary>
      public void Stop()
      {
         lock (this.stateLock)
         {
            this.Reset();
            this.SetState(State.Idle);
         }
      }

      /// <summary>
      /// Ends the session: the server is told that the main service closes, then the link goes.
      /// </summary>
      public void End(string reason)
      {
         bool online;
         lock (this.stateLock)
            online = this.state == State.Online;
         if (online)
            this.socket.Send(TcpSocket.Frame(0, NetUtil.Concat(new byte[] { HubDisconnected }, NetUtil.ToShortBytes(MainServiceCode), Encoding.Unicode.GetBytes(reason ?? string.Empty))));
         this.Stop();
      }

      /// <summary>
      /// Registers a service code on the link; the server is asked to open it (the main service is
      /// open from the hello on). False when the code is already registered.
      /// </summary>
      public bool OpenService(int service)
      {
         lock (this.servicesLock)
         {
            if (this.services.ContainsKey(service))
               return false;
            this.services[service] = new ServiceEntry(service);
         }
         if (service != MainServiceCode)
            this.Queue(TcpSocket.Frame(0, NetUtil.Concat(new byte[] { HubOpen }, NetUtil.ToShortBytes(service))));
         return true;
      }

      /// <summary>
      /// Removes a service code; the server is told, with the reason. Held event packets are
      /// released once no game service is left.
      /// </summary>
      public void CloseService(int service, string reason)
      {
         lock (this.servicesLock)
         {
            if (!this.services.ContainsKey(service))
               return;
            this.services.Remove(service);
         }
         if (service != MainServiceCode)
            this.Queue(TcpSocket.Frame(0, NetUtil.Concat(new byte[] { HubDisconnected }, NetUtil.ToShortBytes(service), Encoding.Unicode.GetBytes(reason ?? string.Empty))));
         if (!this.HasGameService())
            this.ReleaseHeldPackets();
      }

      /// <summary>
      /// One step of the worker thread. False while no link is wanted.
      /// </summary>
      public bool Tick()
      {
         State state;
         lock (this.stateLock)
            state = this.state;
         switch (state)
         {
            case State.Idle:
               return false;
            case State.WaitingToReconnect:
               lock (this.stateLock)
               {
                  if (this.state == State.WaitingToReconnect && DateTime.Now >= this.reconnectAt)
                     this.SetState(State.Connecting);
               }
               return true;
            case State.Connecting:
               this.Connect();
               return true;
            default:
               this.Pump(state);
               return true;
         }
      }

      private void Connect()
      {
         int generation;
         ServerAddress server;
         lock (this.stateLock)
         {
            generation = this.generation;
            server = this.failedAttempts == 0 ? this.servers.Current() : this.servers.Next();
            if (server == null)
            {
               this.GiveUp("ConnectionError");
               return;
            }
         }
         this.statusHandler?.Invoke("connecting to " + server.GetAddress());
         bool connected = this.socket.Connect(server, ConnectTimeout);
         lock (this.stateLock)
         {
            if (generation != this.generation)
            {
               if (connected)
                  this.socket.Close();
               return;
            }
            if (!connected)
            {
               this.statusHandler?.Invoke("no link to " + server.GetAddress());
               this.FailedAttempt();
               return;
            }
            this.helloSentAt = DateTime.Now;
            this.SetState(State.HelloSent);
            this.socket.Send(TcpSocket.Frame(0, this.hello));
         }
      }

      private void Pump(State state)
      {
         bool open = this.socket.Receive();
         ReceivedFrame frame;
         while ((frame = this.socket.Take()) != null)
         {
            if (frame.service == 0)
               this.Hub(frame.payload.ToArray());
            else if (this.state == State.Online)
               this.Deliver(frame.service, frame.payload);
         }
         lock (this.stateLock)
         {
            if (this.state != state)
               return;
            DateTime now = DateTime.Now;
            if (open && state == State.HelloSent && (now - this.helloSentAt).TotalMilliseconds > HelloTimeout)
            {
               this.socket.Close();
               open = false;
            }
            if (open && state == State.Online && (now - this.socket.lastReceived).TotalMilliseconds > this.receiveTimeout)
            {
               this.socket.Close();
               open = false;
            }
            if (!open)
            {
               this.LinkLost(state);
               return;
            }
         }
         if (state != State.Online)
            return;
         if ((DateTime.Now - this.lastAliveSent).TotalMilliseconds >= AliveInterval)
         {
            this.lastAliveSent = DateTime.Now;
            this.Queue(TcpSocket.Frame(0, new byte[] { HubAlive }));
         }
         while (true)
         {
            byte[] next;
            lock (this.outgoing)
            {
               if (this.outgoing.Count == 0)
                  break;
               next = this.outgoing.Peek();
            }
            if (!this.socket.Send(next))
               break;
            lock (this.outgoing)
            {
               if (this.outgoing.Count > 0 && this.outgoing.Peek() == next)
                  this.outgoing.Dequeue();
            }
         }
      }

      private void Hub(byte[] data)
      {
         if (data.Length == 0)
            return;
         int service = data.Length >= 3 ? NetUtil.ToInt(data[1], data[2]) : 0;
         switch (data[0])
         {
            case HubHello:
               if (data.Length >= 3 && data[1] == 99)
                  this.Welcome(data[2] == 1);
               break;
            case HubConnected:
               if (data.Length >= 3)
                  this.serviceConnectedHandler?.Invoke(service);
               break;
            case HubDisconnecting:
               if (data.Length >= 3)
                  this.serviceDisconnectingHandler?.Invoke(service);
               break;
            case HubDisconnected:
               if (data.Length >= 3)
               {
                  string reason = Encoding.Unicode.GetString(data, 3, (data.Length - 3) & ~1);
                  bool registered;
                  lock (this.servicesLock)
                  {
                     registered = this.services.ContainsKey(service);
                     this.services.Remove(service);
                  }
                  this.serviceDisconnectedHandler?.Invoke(service);
                  if (registered)
                     this.serviceClosedHandler?.Invoke(service, reason + ":" + service);
                  if (service == MainServiceCode)
                     this.Stop();
               }
               break;
            case HubGroup:
               if (data.Length >= 7)
                  this.groupPacketHandler?.Invoke(service, NetUtil.ReadInt(data, 3), new ByteArray(NetUtil.Slice(data, 7, data.Length - 7)));
               break;
         }
      }

      /// <summary>
      /// Main-service event packets (00 0B ..) that come while a game service is open are offered
      /// to heldPacketFilter, which may keep them; the rest wait in heldPackets for
      /// ReleaseHeldPackets.
      /// </summary>
      private void Deliver(int service, ByteArray data)
      {
         if (service == MainServiceCode && data.Count >= 2 && data[0] == 0 && data[1] == 11 && this.HasGameService())
         {
            HeldPacket packet = new HeldPacket();
            packet.service = service;
            packet.payload = data;
            Link.HeldPacketFilter keep = this.heldPacketFilter;
            if (keep != null && keep(packet))
               return;
            lock (this.heldPackets)
               this.heldPackets.Enqueue(packet);
            return;
         }
         this.packetHandler?.Invoke(service, data);
      }

      private void Welcome(bool resumed)
      {
         bool reconnecting;
         lock (this.stateLock)
         {
            if (this.state != State.HelloSent)
               return;
            reconnecting = this.reconnecting;
            this.reconnecting = false;
            this.failedAttempts = 0;
            this.lastAliveSent = DateTime.Now;
            this.SetState(State.Online);
         }
         this.statusHandler?.Invoke("online, session " + (resumed ? "resumed" : "new"));
         if (reconnecting)
         {
            this.reconnectHandler?.Invoke((byte)2, "reconnected");
            if (!resumed)
               this.SessionLost();
         }
         this.onlineHandler?.Invoke();
      }

      /// <summary>
      /// The server did not know the session any more: every service registered on it is gone.
      /// </summary>
      private void SessionLost()
      {
         List<int> services = new List<int>();
         lock (this.servicesLock)
         {
            foreach (int service in this.services.Keys)
               services.Add(service);
            this.services.Clear();
         }
         lock (this.outgoing)
            this.outgoing.Clear();
         this.hello = new byte[10] { 0, 99, 0, 0, 0, 0, 0, 0, 0, 0 };
         foreach (int service in services)
            this.serviceClosedHandler?.Invoke(service, "Disconnected:" + service);
      }

      /// <summary>
      /// An open link dropped: after reconnectDelay ms the servers are tried again from the one in
      /// use, and the hello carries the session so the server can resume it.
      /// </summary>
      private void LinkLost(State state)
      {
         if (state == State.HelloSent)
         {
            this.FailedAttempt();
            return;
         }
         this.reconnecting = true;
         this.failedAttempts = 0;
         this.reconnectAt = DateTime.Now.AddMilliseconds(this.reconnectDelay);
         this.SetState(State.WaitingToReconnect);
         this.statusHandler?.Invoke("link lost, reconnecting");
         this.reconnectHandler?.Invoke((byte)1, "reconnecting");
      }

      /// <summary>
      /// One server failed; after every server of the table failed once the link gives up.
      /// </summary>
      private void FailedAttempt()
      {
         this.failedAttempts++;
         if (this.failedAttempts >= this.servers.Count)
            this.GiveUp("ConnectionError");
         else
            this.SetState(State.Connecting);
      }

      private void GiveUp(string reason)
      {
         this.Reset();
         this.SetState(State.Idle);
         this.statusHandler?.Invoke("gave up: " + reason);
         this.giveUpHandler?.Invoke(reason);
      }

      private void Reset()
      {
         this.generation++;
         this.socket.Close();
         this.reconnecting = false;
         lock (this.servicesLock)
            this.services.Clear();
         lock (this.outgoing)
            this.outgoing.Clear();
         lock (this.heldPackets)
            this.heldPackets.Clear();
         this.hello = new byte[10] { 0, 99, 0, 0, 0, 0, 0, 0, 0, 0 };
      }

      private bool HasGameService()
      {
         lock (this.servicesLock)
         {
            foreach (int service in this.services.Keys)
               if (service != MainServiceCode)
                  return true;
            return false;
         }
      }

      private void Queue(byte[] frame)
      {
         lock (this.outgoing)
            this.outgoing.Enqueue(frame);
      }
   }
}

using System;
using System.Collections.Generic;
using System.Text;

namespace A
{
   /// <summary>
   /// The link itself: one TCP connection to a server of agj, framed by bh, carrying the hub
   /// (service 0) and every service by its code. Tick runs on the worker thread; the calls the
   /// main thread makes (Start, Stop, End, OpenService, CloseService, ahw, aie) only queue work or
   /// close the socket. States: aiw idle, ain connecting, aio hello sent, aip online, aiq waiting
   /// before a reconnect. The wire format is the README's "Wire format" section.
   /// </summary>
   public sealed partial class aj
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
         get { return this.agp; }
         set { this.agp = value; }
      }

      private void ahw(ak state)
      {
         this.agi = state;
      }

      /// <summary>
      /// Replaces the server table with the entries of the list: "host:port" (port 9580 when
      /// left out), separated by commas, semicolons or white space. A list without one usable
      /// entry keeps the table as it is.
      /// </summary>
      private void ahw(ByteArray serverList)
      {
         string[] entries = Encoding.ASCII.GetString(serverList.ToArray()).Split(new char[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
         List<aw> servers = new List<aw>();
         foreach (string entry in entries)
         {
            int colon = entry.LastIndexOf(':');
            int port = 9580;
            if (colon >= 0 && !int.TryParse(entry.Substring(colon + 1), out port))
               continue;
            string host = colon >= 0 ? entry.Substring(0, colon) : entry;
            if (host.Length > 0)
               servers.Add(new aw(host, port));
         }
         if (servers.Count == 0)
            return;
         this.agj.Clear();
         foreach (aw server in servers)
            this.agj.ajp(server.ajh(), server.GetPort());
      }

      /// <summary>
      /// Queues one packet for the service code. False when no link is wanted (before Start,
      /// after Stop or after giving up); while the link is down the packet waits for it.
      /// </summary>
      public bool ahw(int service, ByteArray data)
      {
         lock (this.aga)
         {
            if (this.agi == ak.aiw)
               return false;
         }
         this.Queue(bh.Frame(service, data.ToArray()));
         return true;
      }

      /// <summary>
      /// Called once the system texts are loaded. The constructor reads what the transport needs
      /// from them (message 12189), so there is nothing left to do here.
      /// </summary>
      public static void ahx()
      {
      }

      /// <summary>
      /// Releases the main-service event packets (00 0B ..) held back while a game service is
      /// open: each goes to the main service on the next graphic tick.
      /// </summary>
      public void aie()
      {
         List<au> held = new List<au>();
         lock (this.aht)
         {
            while (this.aht.Count > 0)
               held.Add(this.aht.Dequeue());
         }
         foreach (au packet in held)
            this.ahf?.Invoke(packet.aiz, packet.aja);
      }

      /// <summary>
      /// Drops the link and the session without notice and connects afresh.
      /// </summary>
      public void Start()
      {
         lock (this.aga)
         {
            this.Reset();
            this.aha = 0;
            this.ahw(ak.ain);
         }
      }

      /// <summary>
      /// Drops the link and the session without notice; nothing is sent again until Start.
      /// </summary>
      public void Stop()
      {
         lock (this.aga)
         {
            this.Reset();
            this.ahw(ak.aiw);
         }
      }

      /// <summary>
      /// Ends the session: the server is told that the main service closes, then the link goes.
      /// </summary>
      public void End(string reason)
      {
         bool online;
         lock (this.aga)
            online = this.agi == ak.aip;
         if (online)
            this.agk.Send(bh.Frame(0, NetUtil.Concat(new byte[] { HubDisconnected }, NetUtil.ToShortBytes(agb), Encoding.Unicode.GetBytes(reason ?? string.Empty))));
         this.Stop();
      }

      /// <summary>
      /// Registers a service code on the link; the server is asked to open it (the main service is
      /// open from the hello on). False when the code is already registered.
      /// </summary>
      public bool OpenService(int service)
      {
         lock (this.agm)
         {
            if (this.agl.ContainsKey(service))
               return false;
            this.agl[service] = new bf(service);
         }
         if (service != agb)
            this.Queue(bh.Frame(0, NetUtil.Concat(new byte[] { HubOpen }, NetUtil.ToShortBytes(service))));
         return true;
      }

      /// <summary>
      /// Removes a service code; the server is told, with the reason. Held event packets are
      /// released once no game service is left.
      /// </summary>
      public void CloseService(int service, string reason)
      {
         lock (this.agm)
         {
            if (!this.agl.ContainsKey(service))
               return;
            this.agl.Remove(service);
         }
         if (service != agb)
            this.Queue(bh.Frame(0, NetUtil.Concat(new byte[] { HubDisconnected }, NetUtil.ToShortBytes(service), Encoding.Unicode.GetBytes(reason ?? string.Empty))));
         if (!this.HasGameService())
            this.aie();
      }

      /// <summary>
      /// One step of the worker thread. False while no link is wanted.
      /// </summary>
      public bool Tick()
      {
         ak state;
         lock (this.aga)
            state = this.agi;
         switch (state)
         {
            case ak.aiw:
               return false;
            case ak.aiq:
               lock (this.aga)
               {
                  if (this.agi == ak.aiq && DateTime.Now >= this.agn)
                     this.ahw(ak.ain);
               }
               return true;
            case ak.ain:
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
         aw server;
         lock (this.aga)
         {
            generation = this.ags;
            server = this.aha == 0 ? this.agj.Current() : this.agj.Next();
            if (server == null)
            {
               this.GiveUp("ConnectionError");
               return;
            }
         }
         this.ahd?.Invoke("connecting to " + server.ajf());
         bool connected = this.agk.Connect(server, ConnectTimeout);
         lock (this.aga)
         {
            if (generation != this.ags)
            {
               if (connected)
                  this.agk.Close();
               return;
            }
            if (!connected)
            {
               this.ahd?.Invoke("no link to " + server.ajf());
               this.FailedAttempt();
               return;
            }
            this.agw = DateTime.Now;
            this.ahw(ak.aio);
            this.agk.Send(bh.Frame(0, this.agp));
         }
      }

      private void Pump(ak state)
      {
         bool open = this.agk.Receive();
         be frame;
         while ((frame = this.agk.Take()) != null)
         {
            if (frame.ako == 0)
               this.Hub(frame.akp.ToArray());
            else if (this.agi == ak.aip)
               this.Deliver(frame.ako, frame.akp);
         }
         lock (this.aga)
         {
            if (this.agi != state)
               return;
            DateTime now = DateTime.Now;
            if (open && state == ak.aio && (now - this.agw).TotalMilliseconds > HelloTimeout)
            {
               this.agk.Close();
               open = false;
            }
            if (open && state == ak.aip && (now - this.agk.alh).TotalMilliseconds > this.agr)
            {
               this.agk.Close();
               open = false;
            }
            if (!open)
            {
               this.LinkLost(state);
               return;
            }
         }
         if (state != ak.aip)
            return;
         if ((DateTime.Now - this.ago).TotalMilliseconds >= AliveInterval)
         {
            this.ago = DateTime.Now;
            this.Queue(bh.Frame(0, new byte[] { HubAlive }));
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
            if (!this.agk.Send(next))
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
                  this.ahk?.Invoke(service);
               break;
            case HubDisconnecting:
               if (data.Length >= 3)
                  this.ahl?.Invoke(service);
               break;
            case HubDisconnected:
               if (data.Length >= 3)
               {
                  string reason = Encoding.Unicode.GetString(data, 3, (data.Length - 3) & ~1);
                  bool registered;
                  lock (this.agm)
                  {
                     registered = this.agl.ContainsKey(service);
                     this.agl.Remove(service);
                  }
                  this.ahm?.Invoke(service);
                  if (registered)
                     this.ahe?.Invoke(service, reason + ":" + service);
                  if (service == agb)
                     this.Stop();
               }
               break;
            case HubGroup:
               if (data.Length >= 7)
                  this.ahg?.Invoke(service, NetUtil.ReadInt(data, 3), new ByteArray(NetUtil.Slice(data, 7, data.Length - 7)));
               break;
         }
      }

      /// <summary>
      /// Main-service event packets (00 0B ..) that come while a game service is open are offered
      /// to ahs, which may keep them; the rest wait in aht for aie.
      /// </summary>
      private void Deliver(int service, ByteArray data)
      {
         if (service == agb && data.Count >= 2 && data[0] == 0 && data[1] == 11 && this.HasGameService())
         {
            au packet = new au();
            packet.aiz = service;
            packet.aja = data;
            aj.av keep = this.ahs;
            if (keep != null && keep(packet))
               return;
            lock (this.aht)
               this.aht.Enqueue(packet);
            return;
         }
         this.ahf?.Invoke(service, data);
      }

      private void Welcome(bool resumed)
      {
         bool reconnecting;
         lock (this.aga)
         {
            if (this.agi != ak.aio)
               return;
            reconnecting = this.ahn;
            this.ahn = false;
            this.aha = 0;
            this.ago = DateTime.Now;
            this.ahw(ak.aip);
         }
         this.ahd?.Invoke("online, session " + (resumed ? "resumed" : "new"));
         if (reconnecting)
         {
            this.ahi?.Invoke((byte)2, "reconnected");
            if (!resumed)
               this.SessionLost();
         }
         this.ahh?.Invoke();
      }

      /// <summary>
      /// The server did not know the session any more: every service registered on it is gone.
      /// </summary>
      private void SessionLost()
      {
         List<int> services = new List<int>();
         lock (this.agm)
         {
            foreach (int service in this.agl.Keys)
               services.Add(service);
            this.agl.Clear();
         }
         lock (this.outgoing)
            this.outgoing.Clear();
         this.agp = new byte[10] { 0, 99, 0, 0, 0, 0, 0, 0, 0, 0 };
         foreach (int service in services)
            this.ahe?.Invoke(service, "Disconnected:" + service);
      }

      /// <summary>
      /// An open link dropped: after ahp ms the servers are tried again from the one in use, and
      /// the hello carries the session so the server can resume it.
      /// </summary>
      private void LinkLost(ak state)
      {
         if (state == ak.aio)
         {
            this.FailedAttempt();
            return;
         }
         this.ahn = true;
         this.aha = 0;
         this.agn = DateTime.Now.AddMilliseconds(this.ahp);
         this.ahw(ak.aiq);
         this.ahd?.Invoke("link lost, reconnecting");
         this.ahi?.Invoke((byte)1, "reconnecting");
      }

      /// <summary>
      /// One server failed; after every server of the table failed once the link gives up.
      /// </summary>
      private void FailedAttempt()
      {
         this.aha++;
         if (this.aha >= this.agj.Count)
            this.GiveUp("ConnectionError");
         else
            this.ahw(ak.ain);
      }

      private void GiveUp(string reason)
      {
         this.Reset();
         this.ahw(ak.aiw);
         this.ahd?.Invoke("gave up: " + reason);
         this.ahj?.Invoke(reason);
      }

      private void Reset()
      {
         this.ags++;
         this.agk.Close();
         this.ahn = false;
         lock (this.agm)
            this.agl.Clear();
         lock (this.outgoing)
            this.outgoing.Clear();
         lock (this.aht)
            this.aht.Clear();
         this.agp = new byte[10] { 0, 99, 0, 0, 0, 0, 0, 0, 0, 0 };
      }

      private bool HasGameService()
      {
         lock (this.agm)
         {
            foreach (int service in this.agl.Keys)
               if (service != agb)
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

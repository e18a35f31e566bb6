using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed partial class Link
   {
      private object stateLock = new object();
      private State state;
      public static  int MainServiceCode = 60000;
      public static bool NewLogin = true;
      public static  int Game01Id = 1;
      public static  int age = 2;
      public static  int agf = 76;

      private static List<int> agg = new List<int>();

      private static List<List<int>> agh = new List<List<int>>();

      private object servicesLock = new object();

      private ServerTable servers;
      private TcpSocket socket;
      private Hashtable services;

      public DateTime lastAliveSent = DateTime.MinValue;
      private System.DateTime reconnectAt;

      /// <summary>
      /// Ten-byte buffer whose second byte starts as 99 and the rest as zero.
      /// </summary>
      public byte[] hello = new byte[10]
      {
         (byte) 0,
         (byte) 99,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0
      };
      private byte[] agq = new byte[6];
      private int receiveTimeout = 60000;
      private int generation;
      private byte[] agt;
      private byte[] agu;
      private bool agv = true;
      private DateTime helloSentAt;
      private static int agx;
      private int agy;
      public ByteArray agz;
      private int failedAttempts;
      private int ahb;

      /// <summary>
      /// Builds the connection object: starts in state Idle, loads the built-in server list, then
      /// swaps in the stored override list if one exists and the switch allows it.
      /// </summary>
      public Link()
      {
         this.SetState(State.Idle);
         this.agt = new byte[4];
         this.agu = new byte[4];
         this.socket = new TcpSocket();
         this.services = new Hashtable();
         this.servers = new ServerTable();
         // The stored list is used only when the "TheServerList" key exists and system message
         // 12189 reads exactly "ENABLE_SERVER_LIST". Any other text keeps the built-in list, even
         // when a stored value is present.
         if (UnityEngine.PlayerPrefs.HasKey("TheServerList"))
         {
            string serverListSwitch = Utility.DalleTia.GetSystemMsg(12189);
            if (serverListSwitch.Equals("ENABLE_SERVER_LIST"))
            {
               string ServerList = UnityEngine.PlayerPrefs.GetString("TheServerList");
               // The stored string goes to SetServerList as raw ASCII bytes. Any non-ASCII character
               // in it becomes '?' before it is parsed.
               byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ServerList);
               this.SetServerList(new ByteArray(bytes));
            }
         }
         this.reconnecting = false;
         // Random.Range on ints leaves out the upper bound, so this picks 5..10 and gives
         // 5000..10000 in steps of 1000. It replaces the 5000 set by the field initializer.
         this.reconnectDelay = UnityEngine.Random.Range(5, 11) * 1000;
      }
      private Link.MessageHandler ahc;
      private Link.MessageHandler statusHandler;
      private Link.ServiceMessageHandler serviceClosedHandler;
      private Link.PacketHandler packetHandler;
      private Link.GroupPacketHandler groupPacketHandler;
      private Link.OnlineHandler onlineHandler;
      private Link.ReconnectHandler reconnectHandler;
      private Link.MessageHandler giveUpHandler;
      private Action<int> serviceConnectedHandler;
      private Action<int> serviceDisconnectingHandler;
      private Action<int> serviceDisconnectedHandler;
      private bool reconnecting;
      /// <summary>
      /// Starts at 5000. The constructor always overwrites it with a random value.
      /// </summary>
      private double reconnectDelay = 5000d;
      private List<DateTime> ahq = new List<DateTime>();
      private List<int> ahr = new List<int>();
      private System.DateTime aho;
      public Link.HeldPacketFilter heldPacketFilter;
      /// <summary>
      /// Queue of HeldPacket records. Each record pairs an int with a ByteArray payload.
      /// </summary>
      private Queue<Link.HeldPacket> heldPackets = new Queue<Link.HeldPacket>();
      private bool ahu;
      private int ahv = 901;

      private enum State
      {
         Connecting,
         HelloSent,
         Online,
         WaitingToReconnect,
         air,
         ais,
         ait,
         aiu,
         aiv,
         Idle,
         aix,
         aiy,
      }

      /// <summary>
      /// Adds a handler to ahc without a lock. If another thread changes the field between the read
      /// and CompareExchange, the exchange fails and the loop retries on the newer delegate, so no
      /// concurrent add or remove is lost. Every add/remove pair below follows this same pattern on
      /// its own field.
      /// </summary>
      public void ahy(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = ahc;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref ahc, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// Removes a handler from ahc. Delegate.Remove leaves the list as it is when the handler is
      /// absent, and gives null when the last one goes, so removing twice does nothing.
      /// </summary>
      public void ahz(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = ahc;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref ahc, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// AddStatusHandler/RemoveStatusHandler work on statusHandler, which holds a separate list of the
      /// same MessageHandler type as ahc. Subscribing through ahy does not reach statusHandler.
      /// </summary>
      public void AddStatusHandler(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = statusHandler;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref statusHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveStatusHandler(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = statusHandler;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref statusHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddServiceClosedHandler(Link.ServiceMessageHandler value)
      {
         Link.ServiceMessageHandler beacon = serviceClosedHandler;
         Link.ServiceMessageHandler handler;
         do
         {
            handler = beacon;
            Link.ServiceMessageHandler newHandler = (Link.ServiceMessageHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.ServiceMessageHandler>(ref serviceClosedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveServiceClosedHandler(Link.ServiceMessageHandler value)
      {
         Link.ServiceMessageHandler beacon = serviceClosedHandler;
         Link.ServiceMessageHandler handler;
         do
         {
            handler = beacon;
            Link.ServiceMessageHandler newHandler = (Link.ServiceMessageHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.ServiceMessageHandler>(ref serviceClosedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddPacketHandler(Link.PacketHandler value)
      {
         Link.PacketHandler beacon = packetHandler;
         Link.PacketHandler handler;
         do
         {
            handler = beacon;
            Link.PacketHandler newHandler = (Link.PacketHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.PacketHandler>(ref packetHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemovePacketHandler(Link.PacketHandler value)
      {
         Link.PacketHandler beacon = packetHandler;
         Link.PacketHandler handler;
         do
         {
            handler = beacon;
            Link.PacketHandler newHandler = (Link.PacketHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.PacketHandler>(ref packetHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddGroupPacketHandler(Link.GroupPacketHandler value)
      {
         Link.GroupPacketHandler beacon = groupPacketHandler;
         Link.GroupPacketHandler handler;
         do
         {
            handler = beacon;
            Link.GroupPacketHandler newHandler = (Link.GroupPacketHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.GroupPacketHandler>(ref groupPacketHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveGroupPacketHandler(Link.GroupPacketHandler value)
      {
         Link.GroupPacketHandler beacon = groupPacketHandler;
         Link.GroupPacketHandler handler;
         do
         {
            handler = beacon;
            Link.GroupPacketHandler newHandler = (Link.GroupPacketHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.GroupPacketHandler>(ref groupPacketHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddOnlineHandler(Link.OnlineHandler value)
      {
         Link.OnlineHandler beacon = onlineHandler;
         Link.OnlineHandler handler;
         do
         {
            handler = beacon;
            Link.OnlineHandler newHandler = (Link.OnlineHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.OnlineHandler>(ref onlineHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveOnlineHandler(Link.OnlineHandler value)
      {
         Link.OnlineHandler beacon = onlineHandler;
         Link.OnlineHandler handler;
         do
         {
            handler = beacon;
            Link.OnlineHandler newHandler = (Link.OnlineHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.OnlineHandler>(ref onlineHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddReconnectHandler(Link.ReconnectHandler value)
      {
         Link.ReconnectHandler beacon = reconnectHandler;
         Link.ReconnectHandler handler;
         do
         {
            handler = beacon;
            Link.ReconnectHandler newHandler = (Link.ReconnectHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.ReconnectHandler>(ref reconnectHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveReconnectHandler(Link.ReconnectHandler value)
      {
         Link.ReconnectHandler beacon = reconnectHandler;
         Link.ReconnectHandler handler;
         do
         {
            handler = beacon;
            Link.ReconnectHandler newHandler = (Link.ReconnectHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.ReconnectHandler>(ref reconnectHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// AddGiveUpHandler/RemoveGiveUpHandler work on a third MessageHandler list, giveUpHandler, kept
      /// apart from ahc and statusHandler.
      /// </summary>
      public void AddGiveUpHandler(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = giveUpHandler;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref giveUpHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveGiveUpHandler(Link.MessageHandler value)
      {
         Link.MessageHandler beacon = giveUpHandler;
         Link.MessageHandler handler;
         do
         {
            handler = beacon;
            Link.MessageHandler newHandler = (Link.MessageHandler)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Link.MessageHandler>(ref giveUpHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// The three Action&lt;int&gt; lists (serviceConnectedHandler, serviceDisconnectingHandler and
      /// serviceDisconnectedHandler) each have their own add and remove.
      /// </summary>
      public void AddServiceConnectedHandler(Action<int> value)
      {
         Action<int> beacon = serviceConnectedHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceConnectedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveServiceConnectedHandler(Action<int> value)
      {
         Action<int> beacon = serviceConnectedHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceConnectedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddServiceDisconnectingHandler(Action<int> value)
      {
         Action<int> beacon = serviceDisconnectingHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceDisconnectingHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveServiceDisconnectingHandler(Action<int> value)
      {
         Action<int> beacon = serviceDisconnectingHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceDisconnectingHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void AddServiceDisconnectedHandler(Action<int> value)
      {
         Action<int> beacon = serviceDisconnectedHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceDisconnectedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void RemoveServiceDisconnectedHandler(Action<int> value)
      {
         Action<int> beacon = serviceDisconnectedHandler;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref serviceDisconnectedHandler, newHandler, handler);
         }
         while (beacon != handler);
      }

      public delegate void MessageHandler(string msg);

      public delegate void ServiceMessageHandler(int SeviceID, string msg);

      public delegate void PacketHandler(int SeviceID, ByteArray bt);

      public delegate void GroupPacketHandler(int 服務代碼, int 玩家總編號, ByteArray bt);

      public delegate void OnlineHandler();

      public delegate void ReconnectHandler(byte kind, string msg);

      public struct HeldPacket
      {
         public int service;
         public ByteArray payload;

         /// <summary>
         /// The payload under the name the games read it by (Game16's QueueData.data).
         /// </summary>
         public ByteArray data { get { return this.payload; } }
      }

      /// <summary>
      /// Predicate that takes one queued HeldPacket record and returns a bool.
      /// </summary>
      public delegate bool HeldPacketFilter(HeldPacket Data);
   }
}

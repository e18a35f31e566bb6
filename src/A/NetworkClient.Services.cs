using System;
using System.Collections.Generic;

namespace A
{
   /// <summary>
   /// The service manager (MyMainController's serviceManager): it carries the services over the
   /// Link it owns. update runs the link on the worker thread; what the link reports is queued
   /// and handed to the owner, the listeners and the services in graphicThreadTick, on the main
   /// thread.
   /// </summary>
   public sealed partial class NetworkClient
   {
      public Link link
      {
         get { return this.dispatcher; }
      }

      public Link manager
      {
         get { return this.dispatcher; }
      }

      public void addServiceConnectedListener(Action<int> listener)
      {
         this.Notified += listener;
      }

      public void addServiceDisconnectingListener(Action<int> listener)
      {
         this.Updated += listener;
      }

      public void addServiceDisconnectedListener(Action<int> listener)
      {
         this.Changed += listener;
      }

      /// <summary>
      /// Worker thread: one step of the link, then every service's tick. False while no link is
      /// wanted (before hubCloseExit, after giving up or destroy).
      /// </summary>
      public bool update()
      {
         if (!this.isRunning)
            return false;
         bool linked = this.dispatcher.Tick();
         NetworkHandler[] services;
         lock (this.components)
            services = this.Services();
         foreach (NetworkHandler service in services)
            service.tick();
         return linked;
      }

      /// <summary>
      /// Main thread: runs what the link reported, in order, then every service's graphic tick.
      /// </summary>
      public void graphicThreadTick()
      {
         while (true)
         {
            Action next;
            lock (this.pendingActions)
            {
               if (this.pendingActions.Count == 0)
                  break;
               next = this.pendingActions.Dequeue();
            }
            next();
         }
         NetworkHandler[] services;
         lock (this.components)
            services = this.Services();
         foreach (NetworkHandler service in services)
            service.graphicThreadTick();
      }

      /// <summary>
      /// Closes the link and forgets every service, then connects afresh for a new session.
      /// </summary>
      public void hubCloseExit()
      {
         this.Forget();
         this.isRunning = true;
         this.dispatcher.Start();
      }

      public void destroy()
      {
         this.isRunning = false;
         this.Forget();
         this.dispatcher.Stop();
      }

      public bool pushService(NetworkHandler service, Quantum.ServiceId id)
      {
         return this.AddService(service, (int)id);
      }

      /// <summary>
      /// Closes the service and tells the server why; closing the main service ends the session
      /// and the link.
      /// </summary>
      public void Disconnect(Quantum.ServiceId id, string reason)
      {
         this.RemoveService((int)id, reason);
         if ((int)id == Link.MainServiceCode)
         {
            this.isRunning = false;
            this.Forget();
            this.dispatcher.End(reason);
         }
      }

      /// <summary>
      /// Registers a service under its code. False when either is missing or the code is taken.
      /// </summary>
      public bool AddService(NetworkHandler service, int code)
      {
         if (service == null || !this.dispatcher.OpenService(code))
            return false;
         lock (this.components)
            this.components[code.ToString()] = new ServiceConnection(this, service, code);
         return true;
      }

      /// <summary>
      /// Removes the service of the code; it is not told (the remover knows).
      /// </summary>
      public void RemoveService(int code, string reason)
      {
         lock (this.components)
         {
            ServiceConnection link;
            if (this.components.TryGetValue(code.ToString(), out link))
            {
               this.components.Remove(code.ToString());
               link.service.serviceConnection = null;
            }
         }
         this.dispatcher.CloseService(code, reason);
      }

      private NetworkHandler[] Services()
      {
         List<NetworkHandler> services = new List<NetworkHandler>();
         foreach (ServiceConnection link in this.components.Values)
            services.Add(link.service);
         return services.ToArray();
      }

      private NetworkHandler Find(int code)
      {
         ServiceConnection link;
         lock (this.components)
            return this.components.TryGetValue(code.ToString(), out link) ? link.service : null;
      }

      private void Forget()
      {
         lock (this.components)
         {
            foreach (ServiceConnection link in this.components.Values)
               link.service.serviceConnection = null;
            this.components.Clear();
         }
         lock (this.pendingActions)
            this.pendingActions.Clear();
      }

      private void Post(Action action)
      {
         lock (this.pendingActions)
            this.pendingActions.Enqueue(action);
      }

      // What the link reports (worker thread).

      /// <summary>
      /// A step of the link, for the console.
      /// </summary>
      private void OnStatus(string status)
      {
         this.statusText = status;
         UnityEngine.Debug.Log("Transport: " + status);
      }

      /// <summary>
      /// The server closed a registered service (or the session it was on is lost).
      /// </summary>
      private void OnServiceClosed(int code, string reason)
      {
         this.Post(delegate
         {
            NetworkHandler service = this.Find(code);
            if (service == null)
               return;
            lock (this.components)
               this.components.Remove(code.ToString());
            service.serviceConnection = null;
            service.distroiedACK(reason);
         });
      }

      private void OnPacket(int code, ByteArray data)
      {
         this.Post(delegate
         {
            NetworkHandler service = this.Find(code);
            if (service != null)
               service.receive(data.ToArray());
         });
      }

      /// <summary>
      /// A packet of a group member: the group is the one of the service that lists the player.
      /// </summary>
      private void OnGroupPacket(int code, int playerId, ByteArray data)
      {
         this.Post(delegate
         {
            NetworkHandler service = this.Find(code);
            if (service == null)
               return;
            GroupInfo group = null;
            PlayerInfo player = null;
            foreach (GroupInfo candidate in service.serviceConnection.groups.Values)
            {
               if (candidate.players.TryGetValue(playerId.ToString(), out player))
               {
                  group = candidate;
                  break;
               }
            }
            service.receiveGroup(data.ToArray(), group, player ?? new PlayerInfo(playerId));
         });
      }

      /// <summary>
      /// The hello was answered: the owner may register its services.
      /// </summary>
      private void OnOnline()
      {
         this.Post(delegate
         {
            this.owner.connectionAck();
         });
      }

      /// <summary>
      /// kind 1: the link dropped and is being re-made; kind 2: it is back.
      /// </summary>
      private void OnReconnect(byte kind, string message)
      {
         this.Post(delegate
         {
            NetworkHandler[] services;
            lock (this.components)
               services = this.Services();
            foreach (NetworkHandler service in services)
            {
               if (kind == 1)
                  service.startReconnect();
               else
                  service.endReconnect();
            }
         });
      }

      /// <summary>
      /// The link gave up: every service is gone and the owner is told why.
      /// </summary>
      private void OnGaveUp(string reason)
      {
         this.isRunning = false;
         this.Post(delegate
         {
            lock (this.components)
            {
               foreach (ServiceConnection link in this.components.Values)
                  link.service.serviceConnection = null;
               this.components.Clear();
            }
            this.owner.terminatedAck(reason);
         });
      }

      private void OnServiceConnected(int code)
      {
         this.Post(delegate
         {
            this.Notified?.Invoke(code);
         });
      }

      private void OnServiceDisconnecting(int code)
      {
         this.Post(delegate
         {
            this.Updated?.Invoke(code);
         });
      }

      private void OnServiceDisconnected(int code)
      {
         this.Post(delegate
         {
            this.Changed?.Invoke(code);
         });
      }
   }
}

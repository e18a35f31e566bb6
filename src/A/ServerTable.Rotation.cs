using System;

namespace A
{
   /// <summary>
   /// The server table: servers maps the position 0..n-1 to the ServerAddress record;
   /// currentIndex is the position of the server in use and currentServer its record.
   /// </summary>
   public sealed partial class ServerTable
   {
      public void Add(string hostName, int portNumber)
      {
         lock (this.servers)
            this.servers[this.servers.Count] = new ServerAddress(hostName, portNumber);
      }

      public void Clear()
      {
         lock (this.servers)
         {
            this.servers.Clear();
            this.currentIndex = -1;
            this.currentServer = null;
         }
      }

      public int Count
      {
         get { lock (this.servers) return this.servers.Count; }
      }

      /// <summary>
      /// The server in use, or the first one before any was picked.
      /// </summary>
      public ServerAddress Current()
      {
         lock (this.servers)
         {
            if (this.servers.Count == 0)
               return null;
            if (this.currentIndex < 0)
               this.currentIndex = 0;
            this.currentServer = (ServerAddress)this.servers[this.currentIndex];
            return this.currentServer;
         }
      }

      /// <summary>
      /// Moves to the next server, back to the first after the last.
      /// </summary>
      public ServerAddress Next()
      {
         lock (this.servers)
         {
            if (this.servers.Count == 0)
               return null;
            this.currentIndex = (this.currentIndex + 1) % this.servers.Count;
            this.currentServer = (ServerAddress)this.servers[this.currentIndex];
            return this.currentServer;
         }
      }
   }
}

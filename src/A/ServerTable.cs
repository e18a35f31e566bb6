using System.Collections;
using UnityEngine;
using System.Runtime.CompilerServices;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed partial class ServerTable
   {
      public static bool aji;
      private Hashtable servers = new Hashtable();
      private ServerTable.ba ajk;
      private Hashtable ajl = new Hashtable();
      private ServerTable.ba ajm;
      /// <summary>
      /// -1 before any server is picked.
      /// </summary>
      private int currentIndex = -1;
      private ServerAddress currentServer;

      /// <summary>
      /// Fills the built-in server table with 27 hosts, all on port 13200. The Link constructor may
      /// replace this table with the stored list.
      /// </summary>
      public ServerTable()
      {
         this.Add("203.0.113.1", 13200);
         this.Add("203.0.113.2", 13200);
         this.Add("203.0.113.3", 13200);
         this.Add("203.0.113.4", 13200);
         this.Add("203.0.113.5", 13200);
         this.Add("203.0.113.6", 13200);
         this.Add("203.0.113.7", 13200);
         this.Add("203.0.113.8", 13200);
         this.Add("203.0.113.9", 13200);
         this.Add("203.0.113.10", 13200);
         this.Add("203.0.113.11", 13200);
         this.Add("203.0.113.12", 13200);
         this.Add("203.0.113.13", 13200);
         this.Add("203.0.113.14", 13200);
         this.Add("203.0.113.15", 13200);
         this.Add("203.0.113.16", 13200);
         this.Add("203.0.113.17", 13200);
         this.Add("203.0.113.18", 13200);
         this.Add("203.0.113.19", 13200);
         this.Add("203.0.113.20", 13200);
         this.Add("203.0.113.21", 13200);
         this.Add("203.0.113.22", 13200);
         this.Add("203.0.113.23", 13200);
         this.Add("203.0.113.24", 13200);
         this.Add("203.0.113.25", 13200);
         this.Add("203.0.113.26", 13200);
         this.Add("203.0.113.27", 13200);
      }

      private sealed class ba
      {
         private Hashtable table;

         public ba(Hashtable source)
         {
            this.table = source;
         }
      }
   }
}

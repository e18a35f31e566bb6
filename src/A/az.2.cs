using System;

namespace A
{
   /// <summary>
   /// The server table: ajj maps the position 0..n-1 to the aw record; ajn is the position of the
   /// server in use and ajo its record.
   /// </summary>
   public sealed partial class az
   {
      public void ajp(string hostName, int portNumber)
      {
         lock (this.ajj)
            this.ajj[this.ajj.Count] = new aw(hostName, portNumber);
      }

      public void Clear()
      {
         lock (this.ajj)
         {
            this.ajj.Clear();
            this.ajn = -1;
            this.ajo = null;
         }
      }

      public int Count
      {
         get { lock (this.ajj) return this.ajj.Count; }
      }

      /// <summary>
      /// The server in use, or the first one before any was picked.
      /// </summary>
      public aw Current()
      {
         lock (this.ajj)
         {
            if (this.ajj.Count == 0)
               return null;
            if (this.ajn < 0)
               this.ajn = 0;
            this.ajo = (aw)this.ajj[this.ajn];
            return this.ajo;
         }
      }

      /// <summary>
      /// Moves to the next server, back to the first after the last.
      /// </summary>
      public aw Next()
      {
         lock (this.ajj)
         {
            if (this.ajj.Count == 0)
               return null;
            this.ajn = (this.ajn + 1) % this.ajj.Count;
            this.ajo = (aw)this.ajj[this.ajn];
            return this.ajo;
         }
      }
   }
}

using System.Collections.Generic;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class bn
   {
      public int aml = 1;
      public int amn = 1;
      public Dictionary<string, bq> ams = new Dictionary<string, bq>();

      public int amj;

      public byte[] amk;

      public int amm;

      public bool amo;

      public bu amq;

      public bp amr;

      /// <summary>
      /// The readable names callers use: the service code and the manager that carries it.
      /// </summary>
      public int myIOStream { get { return this.amj; } }

      public bp socket { get { return this.amr; } }

      /// <summary>
      /// Links both ways: the channel's aow points back to this object. amk comes from the id
      /// through NetUtil.ToShortBytes, so it must be set after amj.
      /// </summary>
      public bn(bp owner, bu channel, int id)
      {
         this.amj = id;
         this.amk = NetUtil.ToShortBytes(this.amj);
         this.amq = channel;
         this.amq.aow = this;
         this.amr = owner;
         // New sessions start with amo set to true.
         this.amo = true;
      }
   }
}

using System;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class be
   {
      public int ako;

      public ByteArray akp;

      public DateTime akq;

      public be()
      {
      }

      /// <summary>
      /// Stores the id and payload and stamps the local time of creation in akq.
      /// </summary>
      public be(int id, ByteArray data)
      {
         this.ako = id;
         this.akp = data;
         this.akq = DateTime.Now;
      }
   }
}

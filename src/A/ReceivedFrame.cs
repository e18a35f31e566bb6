using System;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class ReceivedFrame
   {
      public int service;

      public ByteArray payload;

      public DateTime receivedAt;

      public ReceivedFrame()
      {
      }

      /// <summary>
      /// Stores the id and payload and stamps the local time of creation in receivedAt.
      /// </summary>
      public ReceivedFrame(int id, ByteArray data)
      {
         this.service = id;
         this.payload = data;
         this.receivedAt = DateTime.Now;
      }
   }
}

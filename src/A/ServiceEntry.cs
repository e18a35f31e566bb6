using System.Collections;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class ServiceEntry
   {
      public int code;

      public ByteArray codeBytes;

      private int counter;

      public int aku;

      public Hashtable aky = new Hashtable();

      public Hashtable akz = new Hashtable();

      public object ala = new object();

      /// <summary>
      /// codeBytes holds the id already written as 2 bytes. An id outside the 16-bit range cannot
      /// survive that, so it should stay within it.
      /// </summary>
      public ServiceEntry(int id)
      {
         this.code = id;
         this.codeBytes = ByteArray.writeInt(this.code, 2);
         this.items = new ArrayList();
         this.counter = 0;
         // Both counters start at 1, while counter starts at 0.
         this.aku = 1;
      }

      private int timeout = 60000;

      private ArrayList items;

      private object itemsLock = new object();
   }
}

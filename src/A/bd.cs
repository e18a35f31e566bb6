/*
 * Holds a Hashtable created by the constructor, a separate plain object, and an unset byte array,
 * integer and string.
 */
using System.Collections;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class bd
   {
      public Hashtable akm;
      public object akn = new object();

      public byte[] akj;
      public int akk;
      public string akl;

      public bd()
      {
         this.akm = new Hashtable();
      }
   }
}

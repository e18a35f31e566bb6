/*
 * Plain holder of three public integers and one byte array.
 */
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class bl
   {
      public int ame;

      public int amf;

      public int amg;

      public byte[] amh;
   }
}

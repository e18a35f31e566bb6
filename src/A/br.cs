using System;
using System.Text;

namespace A
{
   /// <summary>
   /// Byte helpers of the transport and its callers (bp.cs names the class NetUtil). Numbers are
   /// big-endian, first byte most significant, except the x_to_bytes family, which writes the
   /// platform order of BitConverter as ByteArray.readLong/readInt without a count read it. Strings
   /// are UTF-16LE; a length in front of one is its byte count.
   /// </summary>
   public sealed partial class br
   {
      /// <summary>
      /// Joins the parts in order; a null part adds nothing.
      /// </summary>
      public static byte[] aoi(params byte[][] parts)
      {
         int length = 0;
         foreach (byte[] part in parts)
            if (part != null)
               length += part.Length;
         byte[] result = new byte[length];
         int offset = 0;
         foreach (byte[] part in parts)
         {
            if (part == null)
               continue;
            Buffer.BlockCopy(part, 0, result, offset, part.Length);
            offset += part.Length;
         }
         return result;
      }

      /// <summary>
      /// Two bytes, high first, as one number: 0x01,0x02 gives 258.
      /// </summary>
      public static int aoi(int high, int low)
      {
         return (high & 0xFF) << 8 | (low & 0xFF);
      }

      public static int aoi(int b0, int b1, int b2)
      {
         return aoj(0, b0, b1, b2);
      }

      /// <summary>
      /// Reads the four bytes at offset as a signed int.
      /// </summary>
      public static int aoi(byte[] data, int offset)
      {
         return aok(data, offset);
      }

      public static byte[] aoi(long value)
      {
         return aoj(value);
      }

      public static byte[] aoi(string text)
      {
         return Encoding.Unicode.GetBytes(text);
      }

      /// <summary>
      /// Reads one player record at offset and moves offset past it: gender (1 byte), rank
      /// (1 byte), the name and then the head text, each as a 2-byte byte count and UTF-16LE.
      /// </summary>
      public static void aoi(ref byte[] data, ref int offset, ref int gender, ref int rank, ref string name, ref string head)
      {
         gender = data[offset];
         rank = data[offset + 1];
         offset += 2;
         name = ReadText(data, ref offset);
         head = ReadText(data, ref offset);
      }

      /// <summary>
      /// The same player record, read from the array's position on.
      /// </summary>
      public static void aoi(ByteArray data, out int gender, out int rank, out string name, out string figure)
      {
         gender = data.readUnsignedByte();
         rank = data.readUnsignedByte();
         name = data.readStringIncludeLength(2);
         figure = data.readStringIncludeLength(2);
      }

      private static string ReadText(byte[] data, ref int offset)
      {
         int length = gvp(data, offset);
         string text = Encoding.Unicode.GetString(data, offset + 2, length);
         offset += 2 + length;
         return text;
      }

      /// <summary>
      /// A length or service code as two bytes, high first; only the low 16 bits are kept.
      /// </summary>
      public static byte[] aol(int value)
      {
         return new byte[] { (byte)(value >> 8), (byte)value };
      }

      /// <summary>
      /// Reads the four bytes at offset as a signed int.
      /// </summary>
      public static int aok(byte[] data, int offset)
      {
         return aoj(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
      }

      /// <summary>
      /// Copies length bytes from offset; throws when the data holds fewer.
      /// </summary>
      public static byte[] aok(byte[] data, int offset, int length)
      {
         byte[] result = new byte[length];
         Buffer.BlockCopy(data, offset, result, 0, length);
         return result;
      }

      public static byte[] aok(int value)
      {
         return aoj(value);
      }

      public static byte[] aoj(int value)
      {
         return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
      }

      public static byte[] aoj(long value)
      {
         byte[] result = new byte[8];
         for (int i = 7; i >= 0; i--, value >>= 8)
            result[i] = (byte)value;
         return result;
      }

      public static int aoj(int b0, int b1, int b2, int b3)
      {
         return (b0 & 0xFF) << 24 | (b1 & 0xFF) << 16 | (b2 & 0xFF) << 8 | (b3 & 0xFF);
      }

      /// <summary>
      /// Reads the eight bytes at offset as a signed long.
      /// </summary>
      public static long gvn(byte[] data, int offset)
      {
         long value = 0;
         for (int i = 0; i < 8; i++)
            value = value << 8 | data[offset + i];
         return value;
      }

      public static int gvo(byte[] data, int offset)
      {
         return gvp(data, offset);
      }

      /// <summary>
      /// Reads the two bytes at offset as an unsigned length.
      /// </summary>
      public static int gvp(byte[] data, int offset)
      {
         return aoi(data[offset], data[offset + 1]);
      }

      public static string gvm(byte[] data)
      {
         return Encoding.Unicode.GetString(data);
      }

      public static int b3_to_int32(byte b0, byte b1, byte b2)
      {
         return aoj(0, b0, b1, b2);
      }

      public static int b4_to_int32(byte b0, byte b1, byte b2, byte b3)
      {
         return aoj(b0, b1, b2, b3);
      }

      public static byte[] I2B(int value)
      {
         return aoj(value);
      }

      public static byte[] Add(params byte[][] parts)
      {
         return aoi(parts);
      }

      public static byte[] add_cmd(params byte[][] parts)
      {
         return aoi(parts);
      }

      public static byte[] int_to_bytes(int value)
      {
         return BitConverter.GetBytes(value);
      }

      public static byte[] long_to_bytes(long value)
      {
         return BitConverter.GetBytes(value);
      }

      public static byte[] double_to_bytes(double value)
      {
         return BitConverter.GetBytes(value);
      }

      public static byte[] string_to_bytes(string value)
      {
         return Encoding.Unicode.GetBytes(value);
      }
   }
}

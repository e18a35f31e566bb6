using System;
using System.Text;

namespace A
{
   /// <summary>
   /// Byte helpers of the transport and its callers (NetworkClient.cs holds the rest of the class). Numbers are
   /// big-endian, first byte most significant, except the x_to_bytes family, which writes the
   /// platform order of BitConverter as ByteArray.readLong/readInt without a count read it. Strings
   /// are UTF-16LE; a length in front of one is its byte count.
   /// </summary>
   public sealed partial class NetUtil
   {
      /// <summary>
      /// Joins the parts in order; a null part adds nothing.
      /// </summary>
      public static byte[] Concat(params byte[][] parts)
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
      public static int ToInt(int high, int low)
      {
         return (high & 0xFF) << 8 | (low & 0xFF);
      }

      public static int ToInt(int b0, int b1, int b2)
      {
         return ToInt(0, b0, b1, b2);
      }

      /// <summary>
      /// Reads the four bytes at offset as a signed int.
      /// </summary>
      public static int ToInt(byte[] data, int offset)
      {
         return ReadInt(data, offset);
      }

      public static byte[] GetBytes(long value)
      {
         return ToBytes(value);
      }

      public static byte[] GetBytes(string text)
      {
         return Encoding.Unicode.GetBytes(text);
      }

      /// <summary>
      /// Reads one player record at offset and moves offset past it: gender (1 byte), rank
      /// (1 byte), the name and then the head text, each as a 2-byte byte count and UTF-16LE.
      /// </summary>
      public static void ReadPlayer(ref byte[] data, ref int offset, ref int gender, ref int rank, ref string name, ref string head)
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
      public static void ReadPlayer(ByteArray data, out int gender, out int rank, out string name, out string figure)
      {
         gender = data.readUnsignedByte();
         rank = data.readUnsignedByte();
         name = data.readStringIncludeLength(2);
         figure = data.readStringIncludeLength(2);
      }

      private static string ReadText(byte[] data, ref int offset)
      {
         int length = ReadLength(data, offset);
         string text = Encoding.Unicode.GetString(data, offset + 2, length);
         offset += 2 + length;
         return text;
      }

      /// <summary>
      /// A length or service code as two bytes, high first; only the low 16 bits are kept.
      /// </summary>
      public static byte[] ToShortBytes(int value)
      {
         return new byte[] { (byte)(value >> 8), (byte)value };
      }

      /// <summary>
      /// Reads the four bytes at offset as a signed int.
      /// </summary>
      public static int ReadInt(byte[] data, int offset)
      {
         return ToInt(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
      }

      /// <summary>
      /// Copies length bytes from offset; throws when the data holds fewer.
      /// </summary>
      public static byte[] Slice(byte[] data, int offset, int length)
      {
         byte[] result = new byte[length];
         Buffer.BlockCopy(data, offset, result, 0, length);
         return result;
      }

      public static byte[] GetBytes(int value)
      {
         return ToBytes(value);
      }

      public static byte[] ToBytes(int value)
      {
         return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
      }

      public static byte[] ToBytes(long value)
      {
         byte[] result = new byte[8];
         for (int i = 7; i >= 0; i--, value >>= 8)
            result[i] = (byte)value;
         return result;
      }

      public static int ToInt(int b0, int b1, int b2, int b3)
      {
         return (b0 & 0xFF) << 24 | (b1 & 0xFF) << 16 | (b2 & 0xFF) << 8 | (b3 & 0xFF);
      }

      /// <summary>
      /// Reads the eight bytes at offset as a signed long.
      /// </summary>
      public static long ReadLong(byte[] data, int offset)
      {
         long value = 0;
         for (int i = 0; i < 8; i++)
            value = value << 8 | data[offset + i];
         return value;
      }

      public static int ReadUShort(byte[] data, int offset)
      {
         return ReadLength(data, offset);
      }

      /// <summary>
      /// Reads the two bytes at offset as an unsigned length.
      /// </summary>
      public static int ReadLength(byte[] data, int offset)
      {
         return ToInt(data[offset], data[offset + 1]);
      }

      public static string GetString(byte[] data)
      {
         return Encoding.Unicode.GetString(data);
      }

      public static int b3_to_int32(byte b0, byte b1, byte b2)
      {
         return ToInt(0, b0, b1, b2);
      }

      public static int b4_to_int32(byte b0, byte b1, byte b2, byte b3)
      {
         return ToInt(b0, b1, b2, b3);
      }

      public static byte[] I2B(int value)
      {
         return ToBytes(value);
      }

      public static byte[] Add(params byte[][] parts)
      {
         return Concat(parts);
      }

      public static byte[] add_cmd(params byte[][] parts)
      {
         return Concat(parts);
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

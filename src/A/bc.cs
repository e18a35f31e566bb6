/*
 * Parses a record from a ByteArray into an integer, a 4-byte array and two IPv4 endpoints. It also
 * holds public times, flags, counters, a list with an object beside it, and a TcpSocket.
 */
using System;
using System.Collections;
using System.Net;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class bc
   {
      public System.DateTime akd = DateTime.Now;

      /// <summary>
      /// This is set 100 seconds before construction time.
      /// </summary>
      public DateTime ake = DateTime.Now.AddSeconds(-100.0);
      public bool ajy;
      public int ajt = 1;
      public int aju = 1;

      public ArrayList ajv = new ArrayList();
      public object ajw = new object();
      public System.DateTime ajx = DateTime.Now;

      public IPEndPoint ajz;

      public IPEndPoint aka;

      public int akb;

      public byte[] akc;

      public TcpSocket akf;

      public bool akg;

      public bool akh;

      public bc(ByteArray data)
      {
         this.akb = ByteArray.readInt(data, 4);
         ByteArray idBytes = new ByteArray(data, 0, 4);
         this.akc = idBytes.ToArray();
         // Bytes 4 to 7 form the address, and bytes 8 and 9 a big-endian port plus one; for
         // example, bytes 31 and 144 give 31*256+144+1 = 8081.
         this.ajz = new IPEndPoint(IPAddress.Parse(data[4] + "." + data[5] + "." + data[6] + "." + data[7]), data[8] * 256 + data[9] + 1);
         // Bytes 10 to 13 form the address, and bytes 14 and 15 the port, with nothing added.
         this.aka = new IPEndPoint(IPAddress.Parse(data[10] + "." + data[11] + "." + data[12] + "." + data[13]), data[14] * 256 + data[15]);
      }
   }
}

/*
 * Holds a server host, a port and a combined "host:port" string, built either from given values or
 * from bytes read out of a ByteArray. Each host or port setter rebuilds the combined string, while
 * SetAddress overwrites it directly until the next such setter call.
 */
using System.Runtime.CompilerServices;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class ServerAddress
   {
      private string address = string.Empty;
      private string host = string.Empty;
      private int port = 9580;

      public ServerAddress(string hostName, int portNumber)
      {
         // SetHost first builds the address with the default port 9580, and SetPort then rebuilds
         // it with the given port.
         SetHost(hostName);
         SetPort(portNumber);
      }
      public ServerAddress(ByteArray data)
      {
         byte first = data.readUnsignedByte();
         byte second = data.readUnsignedByte();
         byte third = data.readUnsignedByte();
         byte fourth = data.readUnsignedByte();
         this.SetHost(first.ToString() + "." + second.ToString() + "." + third.ToString() + "." + fourth.ToString());
         // The port is a 2-byte integer taken from the same data by ByteArray.readInt.
         this.SetPort(ByteArray.readInt(data, 2));
      }

      public void SetAddress(string value)
      {
         this.address = value;
      }

      public string GetAddress()
      {
         return this.address;
      }

      public void SetHost(string value)
      {
         this.host = value;
         this.address = this.host + ":" + this.port.ToString();
      }

      public string GetHost()
      {
         return this.host;
      }

      public void SetPort(int value)
      {
         this.port = value;
         this.address = this.host + ":" + this.port.ToString();
      }

      public int GetPort()
      {
         return this.port;
      }
   }
}

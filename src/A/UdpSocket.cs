/*
 * Opens an IPv4 UDP socket with a 64 KB receive buffer and binds it to any local address, on a
 * port the system picks. A failed bind is ignored and leaves the socket unbound; the 64 KB byte
 * array and its two indexes start at zero.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class UdpSocket
   {
      private Socket socket;
      private ArrayList received = new ArrayList();
      private object receivedLock = new object();

      private byte[] buffer = new byte[65536];
      private int readIndex;
      private int writeIndex;

      public UdpSocket()
      {
         this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
         this.socket.ReceiveBufferSize = 65536;
         try
         {
            this.socket.Bind(new IPEndPoint(IPAddress.Any, 0));
         }
         catch
         {
         }
      }
   }
}

using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class bh
   {
      private object sendLock = new object();
      private ArrayList pending = new ArrayList();
      private object pendingLock = new object();

      public DateTime alh;

      /// <summary>
      /// -1 means no value has been set yet.
      /// </summary>
      public int ali = -1;

      private Socket socket;

      private bool connected;

      private aw server;

      /// <summary>
      /// Together, receivedLength, buffer and bufferOffset track partial reads from a TCP-style
      /// stream socket.
      /// </summary>
      private int receivedLength;

      private byte[] buffer;

      private int bufferOffset;
   }
}

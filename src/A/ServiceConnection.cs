using System.Collections.Generic;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class ServiceConnection
   {
      public int aml = 1;
      public int amn = 1;
      public Dictionary<string, GroupInfo> groups = new Dictionary<string, GroupInfo>();

      public int code;

      public byte[] codeBytes;

      public int amm;

      public bool amo;

      public NetworkHandler service;

      public NetworkClient client;

      /// <summary>
      /// The readable names callers use: the service code and the manager that carries it.
      /// </summary>
      public int myIOStream { get { return this.code; } }

      public NetworkClient socket { get { return this.client; } }

      /// <summary>
      /// Links both ways: the channel's serviceConnection points back to this object. codeBytes
      /// comes from the id through NetUtil.ToShortBytes, so it must be set after code.
      /// </summary>
      public ServiceConnection(NetworkClient owner, NetworkHandler channel, int id)
      {
         this.code = id;
         this.codeBytes = NetUtil.ToShortBytes(this.code);
         this.service = channel;
         this.service.serviceConnection = this;
         this.client = owner;
         // New sessions start with amo set to true.
         this.amo = true;
      }
   }
}

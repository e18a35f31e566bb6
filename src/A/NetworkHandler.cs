namespace A
{
   /// <summary>
   /// A service as the manager carries it (MainService calls it NetService).
   /// The link record is set when the service is registered and cleared when it is removed.
   /// </summary>
   public abstract partial class NetworkHandler
   {
      public ServiceConnection serviceConnection
      {
         get { return this.component; }
         set { this.component = value; }
      }

      public ServiceConnection connection
      {
         get { return this.component; }
      }

      /// <summary>
      /// Sends one packet on this service's code. False when the service is not registered or the
      /// manager has no link to offer (destroyed, or given up).
      /// </summary>
      public bool Transmit(byte[] data)
      {
         ServiceConnection link = this.component;
         if (link == null || link.client == null || data == null)
            return false;
         return link.client.link.Send(link.code, new ByteArray(data));
      }

      public bool SendMessage(byte[] data)
      {
         return this.Transmit(data);
      }
   }
}

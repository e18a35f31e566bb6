namespace A
{
   /// <summary>
   /// A service as the manager carries it (bp.cs names it NetworkHandler, MainService NetService).
   /// The link record is set when the service is registered and cleared when it is removed.
   /// </summary>
   public abstract partial class bu
   {
      public bn aow
      {
         get { return this.component; }
         set { this.component = value; }
      }

      public bn connection
      {
         get { return this.component; }
      }

      /// <summary>
      /// Sends one packet on this service's code. False when the service is not registered or the
      /// manager has no link to offer (destroyed, or given up).
      /// </summary>
      public bool aox(byte[] data)
      {
         bn link = this.component;
         if (link == null || link.amr == null || data == null)
            return false;
         return link.amr.amw.Send(link.amj, new ByteArray(data));
      }

      public bool SendMessage(byte[] data)
      {
         return this.aox(data);
      }
   }
}

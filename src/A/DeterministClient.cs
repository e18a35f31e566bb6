/*
 * Abstract base whose subclasses handle a connection acknowledgement and a termination
 * acknowledgement carrying a reason string.
 */
using System.Runtime.CompilerServices;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public abstract class DeterministClient
   {
      public int ami;

      public abstract void terminatedAck(string reason);

      public abstract void connectionAck();
   }
}

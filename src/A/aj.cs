using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed partial class aj
   {
      private object aga = new object();
      private ak agi;
      public static  int agb = 60000;
      public static bool agc = true;
      public static  int agd = 1;
      public static  int age = 2;
      public static  int agf = 76;

      private static List<int> agg = new List<int>();

      private static List<List<int>> agh = new List<List<int>>();

      private object agm = new object();

      private az agj;
      private bh agk;
      private Hashtable agl;

      public DateTime ago = DateTime.MinValue;
      private System.DateTime agn;

      /// <summary>
      /// Ten-byte buffer whose second byte starts as 99 and the rest as zero.
      /// </summary>
      public byte[] agp = new byte[10]
      {
         (byte) 0,
         (byte) 99,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0,
         (byte) 0
      };
      private byte[] agq = new byte[6];
      private int agr = 60000;
      private int ags;
      private byte[] agt;
      private byte[] agu;
      private bool agv = true;
      private DateTime agw;
      private static int agx;
      private int agy;
      public ByteArray agz;
      private int aha;
      private int ahb;

      /// <summary>
      /// Builds the connection object: starts in state aiw, loads the built-in server list, then
      /// swaps in the stored override list if one exists and the switch allows it.
      /// </summary>
      public aj()
      {
         this.ahw(ak.aiw);
         this.agt = new byte[4];
         this.agu = new byte[4];
         this.agk = new bh();
         this.agl = new Hashtable();
         this.agj = new az();
         // The stored list is used only when the "TheServerList" key exists and system message
         // 12189 reads exactly "ENABLE_SERVER_LIST". Any other text keeps the built-in list, even
         // when a stored value is present.
         if (UnityEngine.PlayerPrefs.HasKey("TheServerList"))
         {
            string serverListSwitch = Utility.DalleTia.GetSystemMsg(12189);
            if (serverListSwitch.Equals("ENABLE_SERVER_LIST"))
            {
               string ServerList = UnityEngine.PlayerPrefs.GetString("TheServerList");
               // The stored string goes to ahw as raw ASCII bytes. Any non-ASCII character in it
               // becomes '?' before it is parsed.
               byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ServerList);
               this.ahw(new ByteArray(bytes));
            }
         }
         this.ahn = false;
         // Random.Range on ints leaves out the upper bound, so this picks 5..10 and gives
         // 5000..10000 in steps of 1000. It replaces the 5000 set by the field initializer.
         this.ahp = UnityEngine.Random.Range(5, 11) * 1000;
      }
      private aj.al ahc;
      private aj.al ahd;
      private aj.am ahe;
      private aj.an ahf;
      private aj.ao ahg;
      private aj.aq ahh;
      private aj.at ahi;
      private aj.al ahj;
      private Action<int> ahk;
      private Action<int> ahl;
      private Action<int> ahm;
      private bool ahn;
      /// <summary>
      /// Starts at 5000. The constructor always overwrites it with a random value.
      /// </summary>
      private double ahp = 5000d;
      private List<DateTime> ahq = new List<DateTime>();
      private List<int> ahr = new List<int>();
      private System.DateTime aho;
      public aj.av ahs;
      /// <summary>
      /// Queue of au records. Each record pairs an int with a ByteArray payload.
      /// </summary>
      private Queue<aj.au> aht = new Queue<aj.au>();
      private bool ahu;
      private int ahv = 901;

      private enum ak
      {
         ain,
         aio,
         aip,
         aiq,
         air,
         ais,
         ait,
         aiu,
         aiv,
         aiw,
         aix,
         aiy,
      }

      /// <summary>
      /// Adds a handler to ahc without a lock. If another thread changes the field between the read
      /// and CompareExchange, the exchange fails and the loop retries on the newer delegate, so no
      /// concurrent add or remove is lost. Every add/remove pair below follows this same pattern on
      /// its own field.
      /// </summary>
      public void ahy(aj.al value)
      {
         aj.al beacon = ahc;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahc, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// Removes a handler from ahc. Delegate.Remove leaves the list as it is when the handler is
      /// absent, and gives null when the last one goes, so removing twice does nothing.
      /// </summary>
      public void ahz(aj.al value)
      {
         aj.al beacon = ahc;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahc, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// aia/aib work on ahd, which holds a separate list of the same al type as ahc. Subscribing
      /// through ahy does not reach ahd.
      /// </summary>
      public void aia(aj.al value)
      {
         aj.al beacon = ahd;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahd, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aib(aj.al value)
      {
         aj.al beacon = ahd;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahd, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahy(aj.am value)
      {
         aj.am beacon = ahe;
         aj.am handler;
         do
         {
            handler = beacon;
            aj.am newHandler = (aj.am)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.am>(ref ahe, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(aj.am value)
      {
         aj.am beacon = ahe;
         aj.am handler;
         do
         {
            handler = beacon;
            aj.am newHandler = (aj.am)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.am>(ref ahe, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahy(aj.an value)
      {
         aj.an beacon = ahf;
         aj.an handler;
         do
         {
            handler = beacon;
            aj.an newHandler = (aj.an)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.an>(ref ahf, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(aj.an value)
      {
         aj.an beacon = ahf;
         aj.an handler;
         do
         {
            handler = beacon;
            aj.an newHandler = (aj.an)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.an>(ref ahf, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahy(aj.ao value)
      {
         aj.ao beacon = ahg;
         aj.ao handler;
         do
         {
            handler = beacon;
            aj.ao newHandler = (aj.ao)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.ao>(ref ahg, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(aj.ao value)
      {
         aj.ao beacon = ahg;
         aj.ao handler;
         do
         {
            handler = beacon;
            aj.ao newHandler = (aj.ao)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.ao>(ref ahg, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahy(aj.aq value)
      {
         aj.aq beacon = ahh;
         aj.aq handler;
         do
         {
            handler = beacon;
            aj.aq newHandler = (aj.aq)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.aq>(ref ahh, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(aj.aq value)
      {
         aj.aq beacon = ahh;
         aj.aq handler;
         do
         {
            handler = beacon;
            aj.aq newHandler = (aj.aq)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.aq>(ref ahh, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahy(aj.at value)
      {
         aj.at beacon = ahi;
         aj.at handler;
         do
         {
            handler = beacon;
            aj.at newHandler = (aj.at)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.at>(ref ahi, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(aj.at value)
      {
         aj.at beacon = ahi;
         aj.at handler;
         do
         {
            handler = beacon;
            aj.at newHandler = (aj.at)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.at>(ref ahi, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// aic/aid work on a third al list, ahj, kept apart from ahc and ahd.
      /// </summary>
      public void aic(aj.al value)
      {
         aj.al beacon = ahj;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahj, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aid(aj.al value)
      {
         aj.al beacon = ahj;
         aj.al handler;
         do
         {
            handler = beacon;
            aj.al newHandler = (aj.al)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<aj.al>(ref ahj, newHandler, handler);
         }
         while (beacon != handler);
      }

      /// <summary>
      /// The three Action&lt;int&gt; lists (ahk, ahl, ahm) are reached through ahy/ahz, aia/aib and
      /// aic/aid in turn. Overload resolution on the argument type picks the field.
      /// </summary>
      public void ahy(Action<int> value)
      {
         Action<int> beacon = ahk;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahk, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void ahz(Action<int> value)
      {
         Action<int> beacon = ahk;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahk, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aia(Action<int> value)
      {
         Action<int> beacon = ahl;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahl, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aib(Action<int> value)
      {
         Action<int> beacon = ahl;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahl, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aic(Action<int> value)
      {
         Action<int> beacon = ahm;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Combine(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahm, newHandler, handler);
         }
         while (beacon != handler);
      }

      public void aid(Action<int> value)
      {
         Action<int> beacon = ahm;
         Action<int> handler;
         do
         {
            handler = beacon;
            Action<int> newHandler = (Action<int>)Delegate.Remove(handler, value);
            beacon = System.Threading.Interlocked.CompareExchange<Action<int>>(ref ahm, newHandler, handler);
         }
         while (beacon != handler);
      }

      public delegate void al(string msg);

      public delegate void am(int SeviceID, string msg);

      public delegate void an(int SeviceID, ByteArray bt);

      public delegate void ao(int 服務代碼, int 玩家總編號, ByteArray bt);

      public delegate void aq();

      public delegate void at(byte kind, string msg);

      public struct au
      {
         public int aiz;
         public ByteArray aja;

         /// <summary>
         /// The payload under the name the games read it by (Game16's QueueData.data).
         /// </summary>
         public ByteArray data { get { return this.aja; } }
      }

      /// <summary>
      /// Predicate that takes one queued au record and returns a bool.
      /// </summary>
      public delegate bool av(au Data);
   }
}

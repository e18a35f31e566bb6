/*
 * Keeps one TCP link to a server, sends length-prefixed frames and cuts incoming bytes back into
 * frames. Connect closes any earlier link, opens a new one within a timeout and resets the receive
 * state, and Send writes a whole frame under sendLock. Receive polls the socket without blocking
 * and passes each chunk to Append, which reassembles frames in a growing buffer and queues them.
 * Take then hands queued frames out in arrival order. A send or receive failure closes the link,
 * after which Send and Receive return false until Connect succeeds again.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
#pragma warning disable 0414 //沒使用過的field
#pragma warning disable 0219 //沒使用過的變數

namespace A
{
   public sealed class TcpSocket
   {
      private object sendLock = new object();
      private ArrayList pending = new ArrayList();
      private object pendingLock = new object();

      public DateTime lastReceived;

      /// <summary>
      /// Holds the service-plus-payload length of the frame being assembled, or -1 while its 4-byte
      /// prefix has not been read yet.
      /// </summary>
      public int frameLength = -1;

      private Socket socket;

      private bool connected;

      private ServerAddress server;

      /// <summary>
      /// Marks the end of the valid bytes in buffer; the bytes from bufferOffset up to here are not
      /// yet consumed.
      /// </summary>
      private int receivedLength;

      private byte[] buffer;

      /// <summary>
      /// Marks the start of the first unconsumed frame in buffer.
      /// </summary>
      private int bufferOffset;

      private byte[] chunk = new byte[8192];

      /// <summary>
      /// One frame: the length of what follows (4 bytes), the service code (2 bytes), the payload.
      /// All numbers are big-endian.
      /// </summary>
      public static byte[] Frame(int service, byte[] payload)
      {
         // The prefix counts the 2 service bytes plus the payload, so a 10-byte payload gives a
         // prefix of 12 and a 16-byte frame.
         return NetUtil.Concat(NetUtil.ToBytes(payload.Length + 2), NetUtil.ToShortBytes(service), payload);
      }

      public bool IsConnected
      {
         get { return this.connected; }
      }

      /// <summary>
      /// Opens a TCP link to the server; false when it is refused or not open within timeout ms.
      /// </summary>
      public bool Connect(ServerAddress target, int timeout)
      {
         // Closing first drops any earlier socket, so a failed attempt leaves the object
         // disconnected.
         this.Close();
         this.server = target;
         Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
         try
         {
            IAsyncResult result = s.BeginConnect(target.GetHost(), target.GetPort(), null, null);
            // The wait is bounded by timeout ms; when it runs out, the socket is closed and the
            // attempt is abandoned.
            if (!result.AsyncWaitHandle.WaitOne(timeout))
            {
               s.Close();
               return false;
            }
            // EndConnect raises a refused or failed attempt, and the catch turns that into false.
            s.EndConnect(result);
            // Setting NoDelay turns off Nagle batching, so small frames go out at once.
            s.NoDelay = true;
         }
         catch (Exception)
         {
            s.Close();
            return false;
         }
         // Partial or queued frames left from an earlier link are dropped so they cannot mix with
         // the new stream.
         lock (this.pendingLock)
         {
            this.pending.Clear();
            this.receivedLength = 0;
            this.bufferOffset = 0;
            this.frameLength = -1;
         }
         this.socket = s;
         this.connected = true;
         this.lastReceived = DateTime.Now;
         return true;
      }

      public void Close()
      {
         // The flag and the field are cleared before the socket is closed, so a later Send or
         // Receive sees the link as down.
         Socket s = this.socket;
         this.connected = false;
         this.socket = null;
         if (s != null)
            s.Close();
      }

      public bool Send(byte[] frame)
      {
         lock (this.sendLock)
         {
            Socket s = this.socket;
            if (!this.connected || s == null)
               return false;
            try
            {
               int sent = 0;
               // Socket.Send may accept fewer bytes than asked, so the loop resumes from the count
               // sent so far until the whole frame is out.
               while (sent < frame.Length)
                  sent += s.Send(frame, sent, frame.Length - sent, SocketFlags.None);
               return true;
            }
            catch (Exception)
            {
               this.Close();
               return false;
            }
         }
      }

      /// <summary>
      /// Reads whatever has arrived and cuts it into frames. False once the peer has closed the
      /// link, it failed, or a frame's length cannot be one (under 2).
      /// </summary>
      public bool Receive()
      {
         Socket s = this.socket;
         if (!this.connected || s == null)
            return false;
         try
         {
            // Polling with a zero timeout returns at once, so the loop reads only while data or a
            // close is ready and never waits.
            while (s.Poll(0, SelectMode.SelectRead))
            {
               int count = s.Receive(this.chunk);
               // A zero-byte read means the peer closed the link, and false from Append means a
               // frame length below 2.
               if (count <= 0 || !this.Append(this.chunk, 0, count))
               {
                  this.Close();
                  return false;
               }
               this.lastReceived = DateTime.Now;
            }
            return true;
         }
         catch (Exception)
         {
            this.Close();
            return false;
         }
      }

      /// <summary>
      /// Adds received bytes; every frame they complete is queued for Take. A frame may arrive cut
      /// in any number of pieces, and one read may hold several.
      /// </summary>
      public bool Append(byte[] data, int offset, int count)
      {
         lock (this.pendingLock)
         {
            if (this.buffer == null)
               this.buffer = new byte[Math.Max(4096, count)];
            // When the new bytes do not fit after receivedLength, the unconsumed tail moves to the
            // front, into a larger array only if it still would not fit. For example, a 4096-byte
            // buffer with 1000 kept and 5000 new bytes grows to max(8192, 6000) = 8192.
            if (this.receivedLength + count > this.buffer.Length)
            {
               int kept = this.receivedLength - this.bufferOffset;
               byte[] target = kept + count > this.buffer.Length ? new byte[Math.Max(this.buffer.Length * 2, kept + count)] : this.buffer;
               Buffer.BlockCopy(this.buffer, this.bufferOffset, target, 0, kept);
               this.buffer = target;
               this.receivedLength = kept;
               this.bufferOffset = 0;
            }
            Buffer.BlockCopy(data, offset, this.buffer, this.receivedLength, count);
            this.receivedLength += count;
            while (true)
            {
               int available = this.receivedLength - this.bufferOffset;
               // The length is read once its 4 prefix bytes are present and is kept in
               // frameLength, so a later call keeps waiting for the same frame.
               if (this.frameLength < 0)
               {
                  if (available < 4)
                     break;
                  this.frameLength = NetUtil.ReadInt(this.buffer, this.bufferOffset);
                  // Below 2 there is no room for the service code, so the stream is rejected and
                  // the caller closes the link.
                  if (this.frameLength < 2)
                     return false;
               }
               // The loop waits until the prefix and the whole body are buffered; for example,
               // frameLength 12 needs 16 available bytes.
               if (available < 4 + this.frameLength)
                  break;
               // Bytes 4 and 5 after the frame start hold the service code, and the rest of the
               // body is copied out as the payload.
               int service = NetUtil.ToInt(this.buffer[this.bufferOffset + 4], this.buffer[this.bufferOffset + 5]);
               byte[] payload = NetUtil.Slice(this.buffer, this.bufferOffset + 6, this.frameLength - 2);
               this.pending.Add(new ReceivedFrame(service, new ByteArray(payload)));
               this.bufferOffset += 4 + this.frameLength;
               this.frameLength = -1;
            }
            // Once every buffered byte is consumed, both indexes reset so the array is reused from
            // its start.
            if (this.bufferOffset == this.receivedLength)
            {
               this.bufferOffset = 0;
               this.receivedLength = 0;
            }
            return true;
         }
      }

      /// <summary>
      /// The oldest complete frame not yet taken, or null.
      /// </summary>
      public ReceivedFrame Take()
      {
         lock (this.pendingLock)
         {
            if (this.pending.Count == 0)
               return null;
            // Removing from index 0 keeps frames in arrival order.
            ReceivedFrame frame = (ReceivedFrame)this.pending[0];
            this.pending.RemoveAt(0);
            return frame;
         }
      }
   }
}

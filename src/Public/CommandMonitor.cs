/*
 * Pairs an outgoing command with its reply: SendRequest returns a CommandRequest and holds it as
 * the single pending request, and ReceiveResponse reads the command number at a fixed offset and
 * length in the reply to complete it.
 */
using UnityEngine;

namespace Public
{
	public static class bitConvert
	{
		/// <summary>
		/// Reads length bytes big-endian, e.g. 0x01 0x02 gives 258; with four bytes a first byte of
		/// 0x80 or more yields a negative int.
		/// </summary>
		public static int ToInt32( ref byte[] data, int startIndex, int length )
		{
			int   result = 0;
			for( int i=0; i < length; i++ )
			{
				result <<=8;
				result += data[startIndex + i];
			}
			return result;
		}
	}

	public class CommandMonitor
	{
		int		mCommandOffset;
		int		mCommandLength;

		CommandRequest		mRequest;

		public CommandMonitor( int commandOffset, int commandLength )
		{
			mCommandOffset = commandOffset;
			mCommandLength = commandLength; 
		}

		public CommandRequest SendRequest( int command, byte[] data, float timeout )
		{
			CommandRequest request = new CommandRequest( command, timeout );
   			if( !XMain.isDestroy )
			{
				// Only the latest request is held, so a new send before a reply replaces the
				// earlier one, which can then end only by timeout.
				mRequest = request;
				XMain.instance.send( data );
			}
			else
			{
				// Nothing is sent here, and the request finishes at once with an empty reply.
				request.SetResponse( new byte[]{} );
			}
			return request;
		}

		public void ReceiveResponse( byte[] data )
		{
			if( mRequest == null )	return;

			int recvCommand = Byte2Int( data, mCommandOffset, mCommandLength, -1 );
			if( recvCommand == mRequest.Command )
			{
				mRequest.SetResponse( data );
			}
			else
			{
				Debug.LogWarning( string.Format( "Not expected data, Requested is {0} but received is {1}", mRequest.Command, recvCommand ) );
				// A mismatch still completes the request with an empty reply, and the pending slot
				// is cleared in both cases.
				mRequest.SetResponse( new byte[]{} );
			}
			mRequest = null;
		}

		int Byte2Int( byte[] data, int offset, int length, int defaultVal )
		{
			if( length == 1 ) return data[ offset ];
			if( length == 2 ) return A.NetUtil.ToInt( data[ offset ], data[ offset + 1 ] );
			if( length == 3 ) return bitConvert.ToInt32( ref data, offset, length );
			if( length == 4 ) return bitConvert.ToInt32( ref data, offset, length );
			// Other lengths give defaultVal, -1 here, which then counts as a mismatch.
			return defaultVal;
		}
	}
}

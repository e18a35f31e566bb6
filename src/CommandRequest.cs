/*
 * Tracks one pending command as a Unity coroutine step: MoveNext keeps the coroutine waiting until
 * SetResponse supplies bytes or the accumulated frame time passes the timeout. GetError then turns
 * the outcome into a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Public;

public class CommandRequest : IEnumerator
{
	public delegate string ParseErrorMessage(byte[] data);

	int			mCommand;
	float		mElapsedTime;
	float		mTimeout;
	bool		mDone;
	bool		mIsTimeout;
	byte[]		mResponse;

	public CommandRequest( int command, float timeout )
	{
		mCommand = command;
		mTimeout = timeout;
		mDone = false;
	}

	public int Command { get { return mCommand; } }

	public bool IsTimeout { get { return mIsTimeout; } }

	public bool IsDone{ get { return mDone; } }

	public byte[] Response { get { return mResponse; } }

	public object Current { get { return null; } }

	public bool MoveNext ()
	{
		// Any non-null array counts as a reply, even an empty one, and a reply is checked before
		// the timeout.
		if( mResponse != null )
		{
			mIsTimeout = false;
			mDone = true;
			return false;
		}
		// Time is added after this check, so with timeout 1 and 0.4 s frames the fourth call ends
		// it (0, 0.4, 0.8, then 1.2 > 1).
		if( mElapsedTime > mTimeout )
		{
			mIsTimeout = true;
			mDone = true;
			return false;
		}
		mElapsedTime += Time.deltaTime;
		return true;
	}

	public void Reset()
	{
		throw new NotSupportedException();
	}

	public void SetResponse( byte[] data )
	{
		mResponse = data;
		mDone = true;
	}

	public string GetError( ParseErrorMessage parseFunction )
	{
		// When no reply arrived and no timeout was seen, parseFunction receives null.
		if( mIsTimeout )
		{
			return Utility.RentetiaUtility.GetSystemMsg( 21218 );
		}
		return parseFunction( mResponse );
	}
}

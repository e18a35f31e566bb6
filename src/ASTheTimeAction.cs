/*
 * Counts update calls while running and reports each new count through EventAction; Stop ends
 * counting and reports the final count through EventStop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ASTheTimeAction
{
	/// <summary>
	/// Ticks since GettingStar or ResetTimeCount, advanced only by update.
	/// </summary>
	private long timeCount;

	[HideInInspector]
	public long flag;

	[HideInInspector]
	public long flag1;

	[HideInInspector]
	public List<int[]> theList;

	[HideInInspector]
	public byte[] theByte;

	private bool begin;

    [UnityEngine.HideInInspector]	public event System.Action<long> EventAction;

    [UnityEngine.HideInInspector]	public event System.Action<long> EventStop;

	public void GettingStar()
	{
		this.timeCount = 0L;
		this.begin = true;
	}

	public bool theBegin
	{
		get
		{
			return this.begin;
		}
	}

	public void Stop()
	{
		this.begin = false;
		EventStop?.Invoke(this.timeCount);
	}

	public void ResetTimeCount()
	{
		this.timeCount = 0L;
	}

	public void update()
	{
		if (!this.begin)
		{
			return;
		}
		// The owner must call update itself, since this is not a MonoBehaviour.
		this.timeCount += 1L;
		EventAction?.Invoke(this.timeCount);
	}
}

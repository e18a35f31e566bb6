/*
 * Connects per-component packet queues to the network link through a static registry of streams
 * guarded by one shared lock. Incoming packets go to every registered stream whose serviceCode and
 * firstByte match, and read dequeues them one at a time. Outgoing packets are either sent directly
 * by write or drained from each stream's send queue by sendDispatcher. Streams register in Start
 * and unregister in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Public
{
    // 这个类是网络包的传输类，和服务端一一对应，需要指定serviceCode和包头才能进行通讯
public class RentetiaIOStream : MonoBehaviour
{
	private Queue<byte[]> _recvMsgs = new Queue<byte[]>();
	private Queue<byte[]> _sendMsgs = new Queue<byte[]>();
	public int serviceCode = A.Link.MainServiceCode;
	public int firstByte;
	private static List<RentetiaIOStream> _streams = new List<RentetiaIOStream>();
	/// <summary>
	/// This single static lock guards the stream list and every stream's queues.
	/// </summary>
	private static System.Object m_handle = new System.Object();

    // 由外部程序发送的消息
    public static void recDispatcher(int a_serviceCode, byte[] a_packets)
	{
		lock(m_handle)
		{
			foreach(RentetiaIOStream current in RentetiaIOStream._streams)
			{
				// Every matching stream is given the same array instance.
				if(current.serviceCode == a_serviceCode && current.firstByte == (int)a_packets[0])
				{
				    // 检测本流是否需要接受包头类型
					current.addPackets(a_packets);
				}
			}
		}
	}
    // 以往的所有发送消息在这里检测
	public static void sendDispatcher(ref A.NetworkClient a_services)
	{
		// Outgoing packets are sent through a_services; without it or its link member nothing is
		// drained.
		if(a_services == null || a_services.link == null)
		{
			return;
		}
		lock(m_handle)
		{
			foreach(RentetiaIOStream current in _streams)
			{
				byte[] a_packets = new byte[0];
				// At most one queued packet per stream is sent per call.
				if(current.getPackets(ref a_packets))
				{
                    a_services.link.Send(current.serviceCode, new ByteArray(a_packets));
				}
			}
		}
	}

	void Start()
	{
		// Keeps the last three digits of the configured code as an offset, e.g. 1005 becomes
		// MainServiceCode + 5; the stream receives packets only after the registration below.
		serviceCode = A.Link.MainServiceCode + serviceCode % 1000;

		lock(m_handle)
		{
			_streams.Add(this);
		}
	}

	void OnDestroy()
	{
		lock (m_handle)
		{
			_streams.Remove(this);
		}
	}

	public bool read(ref byte[] a_msgReceive)
	{
		try
		{
			bool result = false;
			lock(m_handle)
			{
				if(_recvMsgs.Count > 0)
				{
					a_msgReceive = _recvMsgs.Dequeue();
					result = true;
				}
			}
			return result;
		}
		catch
		{
			return false;
		}
	}

	public void write(byte[] a_msgSend)
	{
		XMain.instance.send(a_msgSend, serviceCode);
	}

	protected void addPackets(byte[] a_packets)
	{
		lock(m_handle)
		{
			_recvMsgs.Enqueue(a_packets);
		}
	}

	protected bool getPackets(ref byte[] a_packets)
	{
		bool result = false;
		lock(m_handle)
		{
			if(_sendMsgs.Count > 0)
			{
				a_packets = _sendMsgs.Dequeue();
				result = true;
			}
		}
		return result;
	}

    public delegate void onReconnect(ref byte[] data);
}
}

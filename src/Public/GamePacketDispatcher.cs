/*
 * Routes incoming game packets to handlers registered per two-byte packet type. AddHandler and
 * RemoveHandler maintain a table from the type, packed big-endian into a ushort, to a combined
 * delegate, and drop an entry once its delegate becomes null. After Start, GraphicUpdate runs
 * every 0.1 seconds, reads at most one packet from the VirtualPacket component, splits off its two
 * type bytes and calls the matching handler with the remaining bytes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Public
{
public class GamePacketDispatcher : MonoBehaviour
{
	VirtualPacket virtualData;

	public byte GameNumber;

    public class DispachExcption : Exception
    {
        public DispachExcption(string msg) : base(msg)
        {

        }
    }

    Dictionary<ushort, Delegate> dispatchTable;
    RentetiaIOStream io;

	void Awake()
	{
		// Created in Awake so other components can register handlers from their own Start.
		dispatchTable = new Dictionary<ushort, Delegate>();
	}

	void Start()
	{
        io = this.GetComponent<RentetiaIOStream>();
		Debug.Log("offline : dispacher.");
		virtualData = this.gameObject.GetComponent<VirtualPacket>();

		// Ensures only one repeating GraphicUpdate is scheduled on this component.
		CancelInvoke ("GraphicUpdate");
        InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
	}

    public void DisplayDispachTable()
    {
        Debug.Log("\t\t\t====== Dispach Table ======\n");
        byte byte1, byte2;
        ushort type;
        foreach (var hander in dispatchTable)
        {
            type = hander.Key;
            ShortToByte(ref type, out byte1, out byte2);
            Debug.Log(string.Format("\t\t\t code : {0} {1} \t\t{2} \n", byte1, byte2, hander.Value));
        }
    }

    //添加处理器
    public void AddHandler(byte[] packetType, Handler handler)
    {
        ushort _packetType;
        ByteToUShort(ref packetType, out _packetType);
        // ushort.MaxValue marks a malformed type, so the bytes 0xFF 0xFF can never be registered
        // either.
        if (_packetType == ushort.MaxValue)
            return;
        if (!dispatchTable.ContainsKey(_packetType))
        {
            // Combining with a null first delegate yields the handler itself, so a new entry
            // starts as null.
            dispatchTable.Add(_packetType, null);
        }

        this.dispatchTable[_packetType] = Handler.Combine(dispatchTable[_packetType], handler);
    }

    //删除处理器
    public void RemoveHandler(byte[] packetType, Handler handler)
    {
        ushort _packetType;
        ByteToUShort(ref packetType, out _packetType);
        if (_packetType == ushort.MaxValue)
            return;
        if (!dispatchTable.ContainsKey(_packetType))
        {
            Debug.LogWarning("You are wanting remove a handler that is not exist in table!");
            return;
        }
        Delegate _handler = dispatchTable[_packetType];
        if (_handler == null)
        {
            Debug.LogWarning("The handler of this type is null!");
            return;
        }
        dispatchTable[_packetType] = Handler.Remove(dispatchTable[_packetType], handler);
        // Drops the table entry once its last handler has been removed.
        RemovePacketType(packetType);
    }
	
	public void RemovePacketType(byte[] packetType)
    {
        ushort _packetType;

        ByteToUShort(ref packetType, out _packetType);

        // The type must already be in the table; the indexer throws KeyNotFoundException
        // otherwise.
        if(this.dispatchTable[_packetType] == null)
        {
            Debug.Log(string.Format("Remove type {0} {1} from table.", packetType[0], packetType[1]));
            bool removeSucc = this.dispatchTable.Remove(_packetType);      // 移除该类型
        }
    }

    void ByteToUShort(ref byte[] bType, out ushort uType)
    {
        if (bType == null || bType.Length != 2)
        {
            Debug.LogError(" Wrong game packet type, please check the parameter of packetType, it only be byte array that length is 2!");
            uType = ushort.MaxValue;
            return;
        }
        // Example: bytes 0x01 0x02 give 258; ShortToByte reverses this split for logging.
        uType = (ushort)((bType[0] << 8) + bType[1]);
    }

    void ShortToByte(ref ushort utype, out byte byte1, out byte byte2)
    {
        byte1 = (byte)(utype >> 8);
        byte2 = (byte)(utype & 0xFF);
    }

    //数据读取，并分发数据
	void GraphicUpdate()
	{
        if (io == null)
        {
            throw new DispachExcption("Cant find instance of RentetiaIOStream!");
        }
		byte[] temp = new byte[]{};

		Debug.Log("read");
		// Packets are read from VirtualPacket; io is only checked for presence.
		if (virtualData.read(ref temp) == false)
		{
			return;
		}
		byte[] msgType = new byte[2];
		byte[] msgData = new byte[temp.Length - 2];
		Array.Copy(temp, 0, msgType, 0, 2);
		Array.Copy(temp, 2, msgData, 0, temp.Length - 2);
		ushort type;
		ByteToUShort(ref msgType, out type);
        Delegate d;
        // Types without a table entry are ignored; an entry whose delegate is not a Handler throws
        // DispachExcption.
        if (dispatchTable.TryGetValue(type, out d))
        {
            Handler handler = d as Handler;
            if (handler != null)
            {
                handler(ref msgData);
            }
            else
            {

                throw new DispachExcption(string.Format("Cant find handler that type is {0} {1} !",msgType[0],msgType[1] ));
            }
        }
	}
}
}

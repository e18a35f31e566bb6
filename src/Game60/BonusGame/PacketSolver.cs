/*
 * Parses the raw bonus packet and provides two small helpers, a bit reader and an array iterator.
 * GetGameInfo seeks to offset 39, requires the byte 0 and then the byte 1, and reads four drama
 * blocks, each prefixed by a little-endian 16-bit byte count. It splits each block byte into a
 * speed nibble and a food nibble, then reads the player index and the wheel byte. When either flag
 * byte differs, it logs a failure and returns a default PacketInfo whose dramaInfo is null.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Game60.BonusGame
{
    public class PacketSolver
    {
        private static int BYTE_SIZE = 8;
        public PacketSolver() {}

        public PacketData.PacketInfo GetGameInfo(byte[] data)
        {
            var packetInfo = new PacketData.PacketInfo();
            var btArray = new ByteArray(data);
            btArray.position = 39;

            if (btArray.readUnsignedByte() == 0)
            {
                if (btArray.readUnsignedByte() == 1)
                {
                    packetInfo.dramaInfo = new PacketData.DramaInfo[4];

                    for (var i = 0; i < 4; i++)
                    {
                        // Low byte first: the bytes 0x2C and 0x01 give 44 + 256 = 300 bytes, so
                        // 300 steps.
                        var iLength = btArray.readUnsignedByte() + (btArray.readUnsignedByte() * 256);
                        packetInfo.dramaInfo[i].drama = GetPacketDramaInfo(GetSubArray(data, btArray.position, iLength));
                        // The sub-array is copied from the original buffer, so the stream position
                        // is moved past the block by hand.
                        btArray.position += iLength;
                    }

                    packetInfo.playerIndex = btArray.readUnsignedByte();
                    packetInfo.wheelID = btArray.readUnsignedByte();
                }
                else
                {
                    // Logs that triggering the bonus game failed; the flag bytes did not match.
                    TestDebug.Log("觸發BG失敗");
                }
            }
            else
            {
                TestDebug.Log("觸發BG失敗");
            }

            return packetInfo;
        }

        /// <summary>
        /// One step per byte. System.Collections.BitArray stores each byte's least significant bit
        /// first, so the low nibble becomes speed and the high nibble food; the byte 0x52 gives
        /// speed 2 and food 5. Each byte supplies exactly eight bits, so ReadInt never runs out
        /// here.
        /// </summary>
        private PacketData.DramaUnit[] GetPacketDramaInfo(byte[] data)
        {
            var len = data.Length;
            var iArrData = new PacketData.DramaUnit[len];
            var bitArray = new BitArray(data);

            bitArray._iPosition = 0;

            for(var i = 0; i < len; i ++)
            {
                iArrData[i] = new PacketData.DramaUnit();
                iArrData[i].speed = (byte)bitArray.ReadInt(4);
                iArrData[i].food = (byte)bitArray.ReadInt(4);
            }

            return iArrData;
        }

        /// <summary>
        /// Array.Copy throws if the range runs past the end of the source.
        /// </summary>
        private T[] GetSubArray<T>(T[] data, int _iIndex, int _iLength)
        {
            var result = new T[_iLength];
            System.Array.Copy(data, _iIndex, result, 0, _iLength);
            return result;
        }
    }

    
    /// <summary>
    /// Reads unsigned integers of any bit width from a byte buffer, least significant bit first,
    /// and keeps a read position between calls.
    /// </summary>
    public class BitArray
    {
        public System.Collections.BitArray m_bitArray;
        private int m_iPosition;

        public BitArray(byte[] _data)
        {
            m_bitArray = new System.Collections.BitArray(_data);
            m_iPosition = 0;
        }

        public int _iPosition
        {
            set
            {
                m_iPosition = value;
            }

            get
            {
                return m_iPosition;
            }
        }

        /// <summary>
        /// Builds the value from _iCount bits, with the first bit read as bit 0. If too few bits
        /// remain, it logs and returns -1 without moving the position; cast to byte, that -1
        /// becomes 255.
        /// </summary>
        public int ReadInt(int _iCount)
        {
            var value = -1;

            if((m_iPosition + _iCount) <= m_bitArray.Count)
            {
                value = 0;

                for (var i = 0; i < _iCount; i++)
                {
                    value += ((m_bitArray[m_iPosition]) ? 1 : 0) << i;
                    m_iPosition++;
                }
            }
            else
            {
                TestDebug.LogError("BitArray Error: 已經抓超過範圍 size: " + m_bitArray.Count + " target pos: " + (m_iPosition + _iCount));
            }

            return value;
        }
    }


    /// <summary>
    /// Forward-only cursor over an array; the index starts at -1, so each call to Next must follow
    /// a true HasNext. The List constructor copies the items into a new array, while the array
    /// constructor keeps the caller's array.
    /// </summary>
    public class DataIterator<T> : Iterator<T>
    {
        private T[] m_arr;
        private int m_iIndex = -1;


        public DataIterator(List<T> _list)
        {
            m_arr = _list.ToArray();
            ToFirst();
        }

        public DataIterator(T[] _array)
        {
            m_arr = _array;
            ToFirst();
        }

        public int Count
        {
            get { return m_arr.Length; }
        }

        public bool HasNext()
        {
            var index = m_iIndex + 1;
            return index >= 0 && index < m_arr.Length;
        }

        public T Next()
        {
            m_iIndex++;
            return m_arr[m_iIndex];
        }

        public void ToFirst()
        {
            m_iIndex = -1;
        }
    }
}

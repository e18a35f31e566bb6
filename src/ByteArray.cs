/*
 * Growable byte list with a read cursor, used to build and parse binary data. Every write appends
 * to the end and moves the cursor to the end, so a caller must set position, usually to 0, before
 * reading back what was written. Reads advance the cursor and use available, which the position
 * setter keeps equal to Count minus position. Fixed-width int, long and double go through
 * BitConverter in machine byte order, while the count-taking variants store the lowest count bytes
 * most significant first. Strings default to UTF-16 through Encoding.Unicode.
 */
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// Derives from List&lt;byte&gt;, so calling Add, Clear or the indexer directly bypasses the
/// cursor; only the position setter refreshes available.
/// </summary>
public class ByteArray : List< byte >
{
    /// <summary>
    /// Bytes left between the cursor and the end; it goes stale after any list change until
    /// position is set again.
    /// </summary>
    private int m_iAvailable;
    private int m_iPosition;
    
    public ByteArray() {
        position = 0;
    }

    public ByteArray( List<byte> initBt )
    {
        // A null argument leaves an empty list with cursor and available at their default of zero.
        if( initBt == null ) return;

        this.AddRange( initBt );
        position = 0;
    }

    public ByteArray(byte[] initBt)
    {
        if( initBt == null ) return;
        this.AddRange(initBt);
        position = 0;
    }

    public ByteArray( ByteArray bts, int pos, int length )
    {
        // writeBytes leaves the cursor at the end, so it is reset to the start for reading.
        writeBytes( bts, pos, length );
        position = 0;
    }

    public int position
    {
        get { return m_iPosition; }
        set 
        {
            // Clamps into 0..Count; with Count 5, setting 9 gives 5 and available 0, and setting
            // -2 gives 0 and available 5.
            if( Count == 0 )  m_iPosition = 0;
            else if( value < 0 ) m_iPosition = 0;
            else if( value > Count ) m_iPosition = Count;
            else m_iPosition = value;

            m_iAvailable = Count - m_iPosition;
        }
    }

	public int available
	{
		get{ return m_iAvailable; }
	}

    public void removeAllObject()
    {
        Clear();
        position = 0;
    }

    public void writeByte( byte bt )
    {
        Add( bt );
        position = Count;
    }

    /// <summary>
    /// Only the low 8 bits are kept, so 300 is stored as 44.
    /// </summary>
    public void writeByte( int bt )
    {
        Add( ( byte )bt );
        position = Count;
    }

    public void writeBytes( ByteArray bts )
    {
        AddRange( bts );
        position = Count;
    }

    public void writeBytes( ByteArray bts, int pos )
    {
        // Copies from pos to the end of bts; a pos past bts.Count gives a negative length and the
        // array allocation throws.
        int len = bts.Count - pos;
        byte[] tmp = new byte[ len ];
        System.Array.Copy( bts.ToArray(), pos, tmp, 0, len );

        AddRange( tmp );
        position = Count;
    }

    public void writeBytes( ByteArray bts, int pos, int length )
    {
        byte[] tmp = new byte[ length ];
        System.Array.Copy( bts.ToArray(), pos, tmp, 0, length );

        AddRange( tmp );
        position = Count;
    }

    public void writeBytes( byte[] bts )
    {
        AddRange( bts );
        position = Count;
    }

    public void writeBytes( byte[] bts, int pos )
    {
        int len = bts.Length - pos;
        byte[] tmp = new byte[ len ];
        System.Array.Copy( bts, pos, tmp, 0, len );

        AddRange( tmp );
        position = Count;
    }

    public void writeBytes( byte[] bts, int pos, int length )
    {
        byte[] tmp = new byte[ length ];
        System.Array.Copy( bts, pos, tmp, 0, length );

        AddRange( tmp );
        position = Count;
    }

    /// <summary>
    /// true is written as 0xFF and false as 0x00, matching readBool.
    /// </summary>
    public void writeBool( bool bValue )
    {
        if( bValue ) Add(0xFF);
        else  Add(0x00);
        position = Count;
    }

    public void writeS(string str)
    {
        writeBytes(Encoding.Unicode.GetBytes(str));
    }

    public void writeI( int value )
    {
        writeBytes( BitConverter.GetBytes( value ) );
    }

    public void writeI( int value, int count )
    {
        // Appends the big-endian form of the low count bytes built by writeInt(value, count).
        writeBytes( writeInt( value, count ) );
    }

    public void writeL( long value )
    {
        writeBytes( BitConverter.GetBytes( value ) );
    }

    public void writeL( long value, int count )
    {
        writeBytes( writeLong( value, count ) );
    }
    
    public byte readUnsignedByte()
    {
        // At the end it returns 0 without moving the cursor, so count-based reads on an exhausted
        // buffer yield zeros instead of throwing.
        if (m_iAvailable <= 0) return 0;

        byte value = this[m_iPosition];
        ++position;
        return value;
    }

    //不检查 太长了(Unity版不做检查了)
    public bool readBool()
    {
        byte bt = readUnsignedByte();
        // Only 0xFF counts as true; any other byte, including 1, reads as false.
        if( bt == 0xFF ) return true;
        return false;
    }

    public int readInt()
    {
        return readInt( this );
    }

    public int readInt( int count )
    {
        return readInt( this, count );
    }


    public uint readUInt( int count )
    {
        return readUInt( this, count );
    }


    public long readLong()
    {
        return readLong( this );
    }

    public long readLong( int count )
    {
        return readLong( this, count );
    }

    public ulong readULong( int count )
    {
        return readULong( this, count );
    }

    public string readString()
    {
        return readString( this );
    }

    public string readString( int iLength )
    {
        return readString( this, iLength );
    }

    public string readString(int iLength, Encoding encoding)
    {
        return readString(this, iLength, encoding);
    }

    public string readStringIncludeLength( int iLength )
    {
        // Reads an iLength-byte big-endian length prefix, then that many bytes as UTF-16; a zero
        // length returns empty instead of falling into readString's read-to-end rule.
        int len = readInt( this, iLength );
        return len == 0? string.Empty: readString( this, len );
    }

    public override string ToString()
    {
        // Renders the bytes as decimal values, so bytes 1 and 255 give "[1,255]".
        StringBuilder sb = new StringBuilder( Count * 2 + 1 );
        sb.Append( "[" );

        for( int i = 0; i < Count; ++i)
		{
            if( i > 0 ) sb.Append(",");
			sb.Append( this[ i ] );
		}

        sb.Append("]");

        return sb.ToString();
    }

    //-------------------
    public static int readInt( ByteArray bt )
    {
        byte[] tmp = new byte[4];
        // Copies four bytes starting at the cursor; Array.Copy throws if fewer than four remain.
        System.Array.Copy( bt.ToArray(), bt.position, tmp, 0, 4);
        bt.position += 4;

        int value =  BitConverter.ToInt32( tmp, 0 );
        return value;
    }

    public static int readInt( ByteArray bt, int count )
    {
        // The cast reinterprets the bits, so a count-4 read of FF FF FF FF gives -1.
        return (int)readUInt( bt, count );
    }

    public static uint readUInt( ByteArray bt, int count )
    {
		uint value = 0;
        // Builds the value most significant byte first: bytes 01 02 with count 2 give 0x0102,
        // which is 258. With a count over 4, the earliest bytes shift out of the 32-bit value.
        for( ; count > 0; -- count )
		{
			value <<= 8;
            value += bt.readUnsignedByte();
		}

        return value;
    }

    public static long readLong(ByteArray bt)
    {
        byte[] tmp = new byte[8];
        System.Array.Copy( bt.ToArray(), bt.position, tmp, 0, 8);
        bt.position += 8;

        long value = BitConverter.ToInt64(tmp, 0);
        return value;
    }

    public static double readDouble(ByteArray bt)
    {
        byte[] tmp = new byte[8];
        System.Array.Copy(bt.ToArray(), bt.position, tmp, 0, 8);
        bt.position += 8;

        double value = BitConverter.ToDouble(tmp, 0);
        return value;
    }

    public static long readLong( ByteArray bt, int count )
    {
        return (long)readULong( bt, count );
    }

    public static ulong readULong( ByteArray bt, int count )
    {
        ulong value = 0;
        for( ; count > 0; -- count )
        {
            value <<= 8;
            value += bt.readUnsignedByte();
        }

        return value;
    }

    public static string readString( ByteArray bt )
    {
        return readString( bt, 0 );
    }

    public static string readString( ByteArray bt, int iLength )
    {
        return readString( bt, iLength, Encoding.Unicode );
    }

    public static string readString(ByteArray bt, int iLength, Encoding encoding)
    {
        // A length of 0 means read everything from the cursor to the end.
        if( iLength == 0 ) iLength = bt.Count - bt.position;

        // iLength counts bytes, not characters; with the default UTF-16, each character in the
        // Basic Multilingual Plane takes two bytes.
        string value = encoding.GetString( bt.ToArray(), bt.position, iLength );
        bt.position += iLength;
        return value;
    }

    //--------
    public static ByteArray writeUTF8String(string str)
    {
        ByteArray bt = new ByteArray(Encoding.UTF8.GetBytes(str));
        return bt;
    }
	
    public static ByteArray writeString( string str )
    {
        ByteArray bt = new ByteArray( Encoding.Unicode.GetBytes( str ) );
        return bt;
    }    

    public static ByteArray writeInt( int value )
    {
        byte[] bts = BitConverter.GetBytes( value );
        ByteArray bt = new ByteArray();
        bt.writeBytes( bts );

        return bt;
    }

    public static ByteArray writeInt( int value, int count )
    {
        ByteArray temp = new ByteArray();
        temp.position = 0;

        int dValue = value;
        // Collects bytes from least significant upward: 258 with count 2 puts 02 and then 01 into
        // temp.
        for( ; count > 0; -- count )
        {
            temp.writeByte( (byte)( dValue & 0xFF ) );
            dValue >>= 8;
        }

        ByteArray bt = new ByteArray();
        bt.position = 0;
        // Reversing temp emits the most significant byte first, so 258 with count 2 becomes 01 02,
        // the order readUInt expects. Because >>= is arithmetic, counts above 4 pad negative
        // values with 0xFF.
        for (int i = temp.Count - 1; i >= 0; --i)
        {
            bt.writeByte(temp[i]);
        }
        return bt;
    }

    //调用者应该管理长度
    public static ByteArray writeLong( long value )
    {
        byte[] bts = BitConverter.GetBytes( value );
        ByteArray bt = new ByteArray();
        bt.writeBytes( bts );

        return bt;
    }

    public static ByteArray writeLong(long value, int count)
    {
        ByteArray temp = new ByteArray();
        temp.position = 0;

        long dValue = value;
        for (; count > 0; --count)
        {
            // Uses the same low-byte-first collection as writeInt, but over 64 bits, so counts
            // above 8 pad negative values with 0xFF.
            temp.writeByte((byte)(dValue & 0xFF));
            dValue >>= 8;
        }

        ByteArray bt = new ByteArray();
        bt.position = 0;
        for (int i = temp.Count - 1; i >= 0; --i)
        {
            bt.writeByte(temp[i]);
        }
        return bt;
    }
}

/*
 * Decodes fixed-width symbols one bit at a time by walking a binary tree of adaptive bit models
 * fed by the range decoder; tree nodes are indexed from 1.
 */
namespace SevenZip.Compression.RangeCoder
{
	struct BitTreeDecoder
	{
		BitDecoder[] Models;
		int NumBitLevels;

		public BitTreeDecoder(int numBitLevels)
		{
			NumBitLevels = numBitLevels;
			// 2^n slots; slot 0 is unused, and nodes use 1 to 2^n−1.
			Models = new BitDecoder[1 << numBitLevels];
		}

		public void Init()
		{
			for(uint i = 1; i < (1<<NumBitLevels); i++)
				Models[i].Init();
		}
		
		public uint Decode(RangeCoder.Decoder rangeDecoder)
		{
			uint m = 1;
			for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
			    m = (m << 1) + Models[m].Decode(rangeDecoder);
			return m - ((uint)1 << NumBitLevels);
		}

		public uint ReverseDecode(RangeCoder.Decoder rangeDecoder)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				// The first decoded bit is the least significant: bits 1,1,0 give symbol 3.
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}

		/// <summary>
		/// Reads nodes at startIndex plus m in a shared array, so several trees can live in one
		/// array.
		/// </summary>
		public static uint ReverseDecode(BitDecoder[] Models, uint startIndex,
			RangeCoder.Decoder rangeDecoder, int NumBitLevels)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[startIndex + m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}
	}
}

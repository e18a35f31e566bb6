// Stands in for the range decoder of the LZMA SDK's C# code (SevenZip.Compression.RangeCoder), the
// part that src/SevenZip/Compression/RangeCoder/BitTreeDecoder.cs decodes through: an adaptive binary
// range decoder, 11-bit probabilities moved by 1/32 per bit, bytes read most significant first.
namespace SevenZip.Compression.RangeCoder
{
    public class Decoder
    {
        public const uint kTopValue = 1u << 24;

        public uint Range;
        public uint Code;
        public System.IO.Stream Stream;

        /// <summary>Starts decoding from the stream: the first five bytes load Code.</summary>
        public void Init(System.IO.Stream stream)
        {
            Stream = stream;
            Code = 0;
            Range = 0xFFFFFFFF;
            for (int i = 0; i < 5; i++)
                Code = (Code << 8) | NextByte();
        }

        /// <summary>Keeps Range at 24 bits or more by shifting in the next byte.</summary>
        public void Normalize()
        {
            while (Range < kTopValue)
            {
                Code = (Code << 8) | NextByte();
                Range <<= 8;
            }
        }

        uint NextByte()
        {
            int value = Stream.ReadByte();
            if (value < 0)
                throw new System.IO.EndOfStreamException();
            return (uint)value;
        }
    }

    /// <summary>One adaptive bit: Prob is the chance of a 0 out of 2^11.</summary>
    public struct BitDecoder
    {
        public const int kNumBitModelTotalBits = 11;
        public const uint kBitModelTotal = 1u << kNumBitModelTotalBits;
        const int kNumMoveBits = 5;

        uint Prob;

        public void Init()
        {
            Prob = kBitModelTotal >> 1;
        }

        public uint Decode(Decoder rangeDecoder)
        {
            uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
            uint bit;
            if (rangeDecoder.Code < bound)
            {
                rangeDecoder.Range = bound;
                Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
                bit = 0;
            }
            else
            {
                rangeDecoder.Range -= bound;
                rangeDecoder.Code -= bound;
                Prob -= Prob >> kNumMoveBits;
                bit = 1;
            }
            rangeDecoder.Normalize();
            return bit;
        }
    }
}

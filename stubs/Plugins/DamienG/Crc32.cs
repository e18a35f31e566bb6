// Stands in for DamienG.Security.Cryptography.Crc32 (a CRC-32 HashAlgorithm); the checksum itself is
// System.IO.Hashing's Crc32. Hash holds the value most significant byte first, so its bytes written
// out in order read as the CRC-32 number (e.g. "CBF43926" for "123456789").
using System;
using System.Security.Cryptography;

namespace DamienG.Security.Cryptography
{
    public sealed class Crc32 : HashAlgorithm
    {
        private readonly System.IO.Hashing.Crc32 mCrc = new System.IO.Hashing.Crc32();

        public Crc32()
        {
            HashSizeValue = 32;
        }

        public override void Initialize()
        {
            mCrc.Reset();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            mCrc.Append(new ReadOnlySpan<byte>(array, ibStart, cbSize));
        }

        protected override byte[] HashFinal()
        {
            uint value = mCrc.GetCurrentHashAsUInt32();
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}

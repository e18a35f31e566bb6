// Stand-in for the NSpeex voice codec bridge (NSpeexCompression): no Speex compression, the samples
// travel as 16-bit little-endian PCM, so Decode(Encode(x)) gives x back to 16-bit precision.
using System;

public static class NSpeexCompression
{
    public static void Encode(float[] samples, Action<byte[]> onEncoded)
    {
        byte[] data = new byte[samples.Length * 2];
        for (int i = 0; i < samples.Length; i++)
        {
            short value = (short)Math.Round(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
            data[i * 2] = (byte)value;
            data[i * 2 + 1] = (byte)(value >> 8);
        }
        onEncoded(data);
    }

    public static void Decode(byte[] data, Action<float[]> onDecoded)
    {
        float[] samples = new float[data.Length / 2];
        for (int i = 0; i < samples.Length; i++)
            samples[i] = (short)(data[i * 2] | data[i * 2 + 1] << 8) / (float)short.MaxValue;
        onDecoded(samples);
    }
}

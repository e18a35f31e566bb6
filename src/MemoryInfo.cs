using System;

/// <summary>Memory the app can still use, in MB, for the games' memory limits.</summary>
public static class MemoryInfo
{
    public static long getAvalibleSize()
    {
        GCMemoryInfo info = GC.GetGCMemoryInfo();
        long available = info.TotalAvailableMemoryBytes - info.MemoryLoadBytes;
        return Math.Max(0L, available) / (1024L * 1024L);
    }
}

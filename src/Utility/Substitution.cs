namespace Utility
{
    /// <summary>Score of aligning a[aIndex] with b[bIndex] in SmithWaterman; max/min bound it.</summary>
    public interface Substitution
    {
        float value(string a, int aIndex, string b, int bIndex);
        float max();
        float min();
    }

    /// <summary>Score of a gap from startIndex to endIndex in SmithWaterman; max/min bound it.</summary>
    public interface Gap
    {
        float value(int startIndex, int endIndex);
        float max();
        float min();
    }
}

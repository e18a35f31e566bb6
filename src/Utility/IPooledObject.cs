namespace Utility
{
    /// <summary>An object Pool&lt;T&gt; resets itself when it is freed back to the pool.</summary>
    public interface IPooledObject
    {
        void Reset();
    }
}

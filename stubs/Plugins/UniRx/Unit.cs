// Stands in for UniRx's Unit: the value of a stream that tells only that something happened.
namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }
}

// Stands in for UniRx's CancellationToken (the .NET 3.5 build's own): handed to the coroutine of
// Observable.FromCoroutine, it turns true once the subscription is disposed.
namespace UniRx
{
    internal interface ICancellationSource
    {
        bool IsCancellationRequested { get; }
    }

    public struct CancellationToken
    {
        private readonly ICancellationSource source;

        internal CancellationToken(ICancellationSource source)
        {
            this.source = source;
        }

        public bool IsCancellationRequested
        {
            get { return source != null && source.IsCancellationRequested; }
        }
    }
}

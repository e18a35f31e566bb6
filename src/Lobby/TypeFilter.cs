/*
 * A chain filter that, once enabled, drops every message whose runtime type is T or derives from
 * T, and passes all others on.
 */
namespace Lobby
{
    public class TypeFilter<T> : MessageFilter
    {
        public TypeFilter() : base() { }
        public TypeFilter(string name) : base(name) { }
        public TypeFilter(MessageFilter subfilter) : base(subfilter) { }
        public TypeFilter(string name, MessageFilter subfilter) : base(name, subfilter) { }

        protected override bool CanPass(BaseMessage message)
        {
            if (message is T)
            {
                return false;
            }
            return true;
        }
    }
}

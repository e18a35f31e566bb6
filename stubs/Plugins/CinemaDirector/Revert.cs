// Stands in for Cinema Director's revert helpers: an item that can be reverted caches the values it
// will change (RevertInfo); a cutscene whose item is in RevertMode.Revert puts them back when it stops.
using System.Reflection;
using UnityEngine;

namespace CinemaDirector
{
    public enum RevertMode
    {
        Revert,
        Finalize,
    }
}

namespace CinemaDirector.Helpers
{
    public interface IRevertable
    {
        RevertMode EditorRevertMode { get; set; }
        RevertMode RuntimeRevertMode { get; set; }
        RevertInfo[] CacheState();
    }

    /// <summary>A value to put back: a property or field of instance, or a one-argument method called with it.</summary>
    public class RevertInfo
    {
        readonly object mInstance;
        readonly string mMemberName;
        readonly object mValue;

        public RevertInfo(MonoBehaviour owner, object instance, string memberName, object value)
        {
            mInstance = instance;
            mMemberName = memberName;
            mValue = value;
        }

        public void Revert()
        {
            if (mInstance == null || (mInstance is Object unityObject && unityObject == null))
                return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            System.Type type = mInstance.GetType();
            PropertyInfo property = type.GetProperty(mMemberName, flags);
            if (property != null && property.CanWrite)
            {
                property.SetValue(mInstance, mValue);
                return;
            }
            FieldInfo field = type.GetField(mMemberName, flags);
            if (field != null)
            {
                field.SetValue(mInstance, mValue);
                return;
            }
            MethodInfo method = mValue == null ? null : type.GetMethod(mMemberName, flags, null, new[] { mValue.GetType() }, null);
            if (method != null)
                method.Invoke(mInstance, new[] { mValue });
        }
    }
}

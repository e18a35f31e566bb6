// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with its components. Script fields
// are copied as the engine's serializer would (public or [SerializeField], not [NonSerialized]; lists,
// arrays and [Serializable] classes get new copies; other fields keep what the constructor set;
// ISerializationCallbackReceiver is called around the copy);
// fields of engine components are copied shallowly. References to objects inside the cloned
// hierarchy are re-pointed to their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // IsSerializable/IsNotSerialized: the engine's serializer rules, not formatter use

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component comp) source = comp.m_GameObject;
            if ((object)source == null) return CloneLoose(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            clone.SetName(source.name + "(Clone)");
            Transform t = clone.m_Transform;
            if (placed)
            {
                t.m_Parent = null;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                }
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace)
                {
                    t.position = source.m_Transform.position;
                    t.rotation = source.m_Transform.rotation;
                }
            }
            if (clone.activeInHierarchy) EngineLoop.Activate(clone);
            return map[original];
        }

        // New GameObjects and components for the tree, then the fields, so that references inside the
        // tree can be re-pointed.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CreateTree(source, parent, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyComponent(p.Key, p.Value, map);
            return root;
        }

        static GameObject CreateTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, source.m_Transform is RectTransform, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.m_Transform, go.m_Transform));
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = EngineLoop.CreateComponent(c.GetType());
                if ((object)copy == null) continue;
                EngineLoop.Attach(go, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.m_Transform.m_Children)
                CreateTree(child.m_GameObject, go.m_Transform, map, pairs);
            return go;
        }

        static Object CloneLoose(Object original)
        {
            Type type = original.GetType();
            Object copy;
            try { copy = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, type, typeof(Object), map);
            copy.SetName(original.name + "(Clone)");
            if (copy is ScriptableObject)
            {
                EngineLoop.CallMessage(copy, "Awake");
                EngineLoop.CallMessage(copy, "OnEnable");
            }
            return copy;
        }

        static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
            Type stop = from is MonoBehaviour ? typeof(MonoBehaviour) : from is Behaviour ? typeof(Behaviour) : typeof(Component);
            Serialization(from, true);
            CopyFields(from, to, from.GetType(), stop, map);
            Serialization(to, false);
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in FieldsOf(t))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    if (engine)
                    {
                        if (value is Object o) value = Remap(o, map);
                        f.SetValue(to, value);
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object copy;
                    if (TryCopy(value, f.FieldType, map, 0, out copy)) f.SetValue(to, copy);
                }
            }
        }

        // The ISerializationCallbackReceiver calls the serializer makes around a copy.
        static void Serialization(object o, bool before)
        {
            ISerializationCallbackReceiver r = o as ISerializationCallbackReceiver;
            if (r == null) return;
            try
            {
                if (before) r.OnBeforeSerialize();
                else r.OnAfterDeserialize();
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        static FieldInfo[] FieldsOf(Type t)
        {
            FieldInfo[] fields;
            if (!s_Fields.TryGetValue(t, out fields))
            {
                fields = t.GetFields(Declared);
                s_Fields[t] = fields;
            }
            return fields;
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            return map.TryGetValue(o, out mapped) ? mapped : o;
        }

        // A copy of a value as the serializer would make it; false for what it does not serialize.
        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (typeof(Object).IsAssignableFrom(declared))
            {
                if (value is Object o) copy = Remap(o, map);
                return true;
            }
            if (declared.IsPrimitive || declared.IsEnum || declared == typeof(string) || declared == typeof(decimal)) return true;
            if (declared.IsValueType && (declared.Assembly == s_Engine || !declared.IsSerializable))
                return declared.Assembly == s_Engine;
            if (depth > 7) return false;
            if (declared.IsValueType)
            {
                // A serializable struct of the game's is copied field by field, its references
                // pointed at the copy as in a class (value is a boxed copy already).
                foreach (FieldInfo f in FieldsOf(declared))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object item;
                    if (TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out item)) f.SetValue(value, item);
                }
                return true;
            }
            if (declared.IsArray)
            {
                if (declared.GetArrayRank() != 1) return false;
                Type element = declared.GetElementType();
                if (value == null) { copy = Array.CreateInstance(element, 0); return true; }
                Array src = (Array)value;
                Array dst = Array.CreateInstance(element, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    if (!TryCopy(src.GetValue(i), element, map, depth + 1, out item)) return false;
                    dst.SetValue(item, i);
                }
                copy = dst;
                return true;
            }
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = declared.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(declared);
                if (value != null)
                    foreach (object v in (IList)value)
                    {
                        object item;
                        if (!TryCopy(v, element, map, depth + 1, out item)) return false;
                        dst.Add(item);
                    }
                copy = dst;
                return true;
            }
            if (!declared.IsClass || declared.IsAbstract || !declared.IsSerializable || typeof(Delegate).IsAssignableFrom(declared)
                || (declared.Namespace != null && declared.Namespace.StartsWith("System", StringComparison.Ordinal)) || declared == typeof(object))
                return false;
            if (value == null) { copy = null; return true; }
            Type actual = value.GetType();
            Serialization(value, true);
            object inst;
            try { inst = Activator.CreateInstance(actual, true); }
            catch (MissingMethodException) { inst = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(actual); }
            for (Type t = actual; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in FieldsOf(t))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && t.Assembly != s_Engine) continue;
                    object item;
                    if (TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out item)) f.SetValue(inst, item);
                }
            Serialization(inst, false);
            copy = inst;
            return true;
        }
    }
}

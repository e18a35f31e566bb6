// Stand-in for UnityEngine.Resources and UnityEngine.AssetBundle: no assets are built into the
// stand-in. Resources.Load without a type finds nothing (null); a load asking for an asset type gets a
// blank placeholder of that type named after the path (a GameObject placeholder is an empty prefab).
// An AssetBundle opens any existing file (or bytes) and answers every asset it is asked for with such
// a placeholder, but for the data a bundle built for the stand-in holds: a bundle whose text is a JSON
// object {"asset": {"ComponentType": {"field": "text"}}} gives, for that asset, a prefab with those
// components, each text set into its field (a TextAsset field gets a TextAsset of that text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return null; }

        public static Object Load(string path, Type systemTypeInstance) { return Placeholders.Make(path, systemTypeInstance); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = type == typeof(Object) ? null : Placeholders.Make(path, type);
            r.SetDone();
            return r;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return new List<Object>(EngineLoop.FindObjects(type, true)).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineLoop.FindObjects(typeof(T), true)) list.Add((T)o);
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    internal static class Placeholders
    {
        // A blank asset of the type asked for: an empty inactive-in-scene GameObject (a prefab) for
        // GameObject or component types, else a new instance if the type can be made.
        internal static Object Make(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path ?? string.Empty);
            if (type == null || type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = new GameObject(name, false, true);
                if (type == typeof(GameObject)) return prefab;
                return type.IsAbstract ? null : EngineLoop.AddComponent(prefab, type);
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            try
            {
                Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Construct(type, name);
                if (o != null) o.name = name;
                return o;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Through the constructor with the fewest parameters: sizes 2, the asset's name for strings,
        // placeholders for engine objects (a Material's Shader), defaults for the rest.
        static Object Construct(Type type, string name)
        {
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
            if (best == null) return null;
            ParameterInfo[] ps = best.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (pt == typeof(int)) args[i] = 2;
                else if (pt == typeof(string)) args[i] = name;
                else if (typeof(Object).IsAssignableFrom(pt) && pt != type) args[i] = Make(name, pt);
                else if (pt.IsValueType) args[i] = Activator.CreateInstance(pt);
            }
            return (Object)best.Invoke(args);
        }
    }

    public class AssetBundle : Object
    {
        AssetBundle(string name) { this.name = name; }

        System.Text.Json.JsonElement m_Data;

        static AssetBundle Open(string name, byte[] data)
        {
            AssetBundle bundle = new AssetBundle(name);
            if (data.Length > 0 && data[0] == (byte)'{')
            {
                try { bundle.m_Data = System.Text.Json.JsonDocument.Parse(data).RootElement; }
                catch (System.Text.Json.JsonException) { }
            }
            return bundle;
        }

        // The prefab the bundle's data describes, or null when it holds no data for the asset.
        Object Described(string name)
        {
            if (m_Data.ValueKind != System.Text.Json.JsonValueKind.Object) return null;
            System.Text.Json.JsonElement asset = default;
            foreach (var a in m_Data.EnumerateObject())
                if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)) asset = a.Value;  // asset names ignore case
            if (asset.ValueKind != System.Text.Json.JsonValueKind.Object) return null;
            GameObject prefab = new GameObject(name, false, true);
            foreach (var component in asset.EnumerateObject())
            {
                Type type = null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = a.GetType(component.Name)) != null) break;
                if (type == null) continue;
                Component c = EngineLoop.AddComponent(prefab, type);
                foreach (var field in component.Value.EnumerateObject())
                {
                    FieldInfo f = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f == null) continue;
                    string text = field.Value.GetString();
                    f.SetValue(c, f.FieldType == typeof(TextAsset) ? new TextAsset(text) { name = field.Name } : text);
                }
            }
            return prefab;
        }

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u); }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Open(Path.GetFileName(path), File.ReadAllBytes(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return Done(LoadFromFile(path)); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return Done(LoadFromFile(path, crc)); }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
            {
                Debug.LogError("Error while loading AssetBundle from memory: no data");
                return null;
            }
            return Open("memory", binary);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return Done(LoadFromMemory(binary)); }

        static AssetBundleCreateRequest Done(AssetBundle bundle)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r.m_Bundle = bundle;
            r.SetDone();
            return r;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = name };
            if ((type == typeof(GameObject) || type == typeof(Object)) && Described(name) is Object described) return described;
            return Placeholders.Make(name, type == typeof(Object) ? typeof(GameObject) : type);
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_Asset = LoadAsset(name, type);
            r.SetDone();
            return r;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundleRequest : ResourceRequest { }

    // The manifest of a build with no bundles: no names, no dependencies.
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}

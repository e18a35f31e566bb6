/*
 * Provides a dictionary that Unity can serialize by copying its entries into parallel key and
 * value arrays before serialization and rebuilding the map from them afterwards. The map is
 * created lazily. ContainsKey, TryGetValue, Remove, Clear, Count and the interface enumerators
 * treat a missing map as empty without creating it. Add, the indexer setter, Keys, Values and the
 * public enumerator create it. The arrays only carry data through serialization: after
 * deserialization the map is rebuilt and they are set to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Non-generic base class with no members, shared by every SerializableDictionary instantiation.
/// </summary>
[Serializable]
public class DrawableDictionary { }
[Serializable]

public class SerializableDictionary<TKey, TValue> : DrawableDictionary, IDictionary<TKey, TValue>, ISerializationCallbackReceiver {
    /// <summary>
    /// Not serialized by Unity; it is rebuilt from serializeKeys and serializeValues after loading
    /// and stays null until first needed.
    /// </summary>
    [NonSerialized]
    Dictionary<TKey, TValue> content;
    Dictionary<TKey, TValue> Content {
        get {
            if (content == null) {
                content = new Dictionary<TKey, TValue>();
            }
            return content;
        }
    }

    /// <summary>
    /// Parallel arrays where serializeKeys[i] maps to serializeValues[i]; both are null when the
    /// map is empty.
    /// </summary>
    [SerializeField]
    TKey[] serializeKeys;
    [SerializeField]
    TValue[] serializeValues;

    #region IDictionary implementation
    public void Add(TKey key, TValue value) {
        Content.Add(key, value);
    }

    public bool ContainsKey(TKey key) {
        if (content == null) {
            return false;
        }
        return content.ContainsKey(key);
    }

    public ICollection<TKey> Keys {
        get {
            return Content.Keys;
        }
    }
    
    public bool Remove(TKey key) {
        if (content == null) {
            return false;
        }
        return content.Remove(key);
    }
    
    public bool TryGetValue(TKey key, out TValue value) {
        if (content == null) {
            value = default(TValue);
            return false;
        }
        return content.TryGetValue(key, out value);
    }
    
    public ICollection<TValue> Values {
        get {
            return Content.Values;
        }
    }
    
    public TValue this[TKey key] {
        get {
            if (content == null) {
                // With no map yet, reading any key throws the same exception a Dictionary throws
                // for a missing key.
                throw new KeyNotFoundException();
            }
            return content[key];
        }
        set {
            Content[key] = value;
        }
    }

    /// <summary>
    /// Returning the concrete struct enumerator lets foreach over this type use it directly, rather
    /// than the interface-typed enumerators below.
    /// </summary>
    public Dictionary<TKey, TValue>.Enumerator GetEnumerator() {
        return Content.GetEnumerator();
    }

    /// <summary>
    /// Non-generic enumeration of an empty instance returns an empty enumerator rather than
    /// allocating a map.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() {
        if (content == null) {
            return Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();
        }
        return content.GetEnumerator();
    }

    IEnumerator<KeyValuePair<TKey, TValue>> System.Collections.Generic.IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator () {
        if (content == null) {
            return Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();
        }
        return content.GetEnumerator();
    }
    #endregion

    #region ICollection implementation
    public void Clear () {
        if (content != null) {
            content.Clear();
        }
    }
    
    public int Count {
        get {
            if (content != null) {
                return content.Count;
            }
            else {
                return 0;
            }
        }
    }
    
    void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>. Add (System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
        var collection = Content as ICollection<KeyValuePair<TKey, TValue>>;
        if (collection != null) {
            collection.Add(item);
        }
    }

    
    bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>. Contains (System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
        var collection = Content as ICollection<KeyValuePair<TKey, TValue>>;
        if (collection != null) {
            return collection.Contains(item);
        }
        return false;
    }
    
    void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>. CopyTo (System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
        // Nothing is copied when the map is absent or empty.
        if (content != null && content.Count > 0) {
            var collection = Content as ICollection<KeyValuePair<TKey, TValue>>;
            if (collection != null) {
                collection.CopyTo(array, arrayIndex);
            }
        }
    }
    
    bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>. IsReadOnly {
        get {
            return false;
        }
    }
    
    bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>. Remove (System.Collections.Generic.KeyValuePair<TKey, TValue> item) {
        var collection = Content as ICollection<KeyValuePair<TKey, TValue>>;
        if (collection != null) {
            return collection.Remove(item);
        }
        return false;
    }
    #endregion

    #region ISerializationCallbackReceiver implementation
    void ISerializationCallbackReceiver.OnAfterDeserialize ()
    {
        if (serializeKeys != null) {
            if (serializeValues != null) {
                // Mismatched lengths throw. With equal lengths the map is cleared and refilled,
                // and a repeated key keeps its last value, e.g. keys [a, a] with values [1, 2]
                // give {a: 2}.
                if (serializeKeys.Length != serializeValues.Length) {
                    throw new System.InvalidProgramException("Length of keys is not same as values.");
                }
                var dictionary = Content;
                dictionary.Clear();
                for (int index = 0; index < serializeKeys.Length; index++) {
                    dictionary[serializeKeys[index]] = serializeValues[index];
                }
            }
        }
        // The arrays are dropped even when either was null, in which case the existing map is left
        // untouched.
        serializeKeys = null;
        serializeValues = null;
    }
    
    void ISerializationCallbackReceiver.OnBeforeSerialize ()
    {
        // Reading Content here creates an empty map if none exists, so an empty dictionary
        // serializes as two null arrays.
        int count = Content.Count;
        if (count == 0) {
            serializeKeys = null;
            serializeValues = null;
        }
        else {
            serializeKeys = new TKey[count];
            serializeValues = new TValue[count];
            // Keys and values are written at the same index in enumeration order, keeping the
            // arrays aligned.
            using (var enumerator = Content.GetEnumerator()) {
                int index = 0;
                while (enumerator.MoveNext()) {
                    var current = enumerator.Current;
                    serializeKeys[index] = current.Key;
                    serializeValues[index] = current.Value;
                    ++index;
                }
            }
        }
    }
    #endregion
}

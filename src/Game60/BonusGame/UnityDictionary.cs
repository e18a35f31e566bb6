/*
 * Converts an array of key/value units into a new Dictionary. A null array gives an empty
 * dictionary. Because Dictionary.Add is used, a duplicate key throws ArgumentException.
 */
using System.Collections.Generic;

namespace Game60.BonusGame
{
    public class UnityDictionary
    {
        public abstract class DictionaryUnit <T1, T2>
        {
            new public T1 key;
            new public T2 value;
        }

        public static Dictionary<T1, T2> GetDictionary<T1, T2>(DictionaryUnit<T1, T2>[] _data)
        {
            Dictionary < T1, T2 > dic = new Dictionary<T1, T2>();

            if(_data != null)
            {
                for(int index = 0; index < _data.Length; ++index)
                {
                    dic.Add(_data[index].key, _data[index].value);
                }
            }

            return dic;
        }
    }
}

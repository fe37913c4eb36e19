/*
 * Extension helpers for dictionary lookups, a compact dictionary dump, and inclusive integer range
 * tests.
 */
using System.Collections.Generic;
using System;
using System.Text;

namespace BattleCore.Common
{
    public static class Extend
    {
        /// <summary>
        /// The factory runs only when the key is missing, and its result is stored before being
        /// returned. A key whose stored value is null or default still counts as present.
        /// </summary>
        public static V GetOrPut<K, V>(this Dictionary<K, V> map, K key, Func<V> defaultValue)
        {
            V ret;
            if (map.ContainsKey(key))
                ret = map[key];
            else
            {
                var dv = defaultValue();
                map[key] = dv;
                ret = dv;
            }
            return ret;
        }

        public static V GetOrPut<K, V>(this SortedDictionary<K, V> map, K key, Func<V> defaultValue)
        {
            V ret;
            if (map.ContainsKey(key))
                ret = map[key];
            else
            {
                var dv = defaultValue();
                map[key] = dv;
                ret = dv;
            }
            return ret;
        }

        /// <summary>
        /// Unlike GetOrPut, a miss inserts nothing and returns default(V), which is 0 for int and
        /// null for reference types.
        /// </summary>
        public static V GetOrDefault<K, V>(this Dictionary<K, V> map, K key)
        {
            V ret;
            if (map.ContainsKey(key))
                ret = map[key];
            else
                ret = default(V);
            return ret;
        }

        public static V GetOrDefault<K, V>(this SortedDictionary<K, V> map, K key)
        {
            V ret;
            if (map.ContainsKey(key))
                ret = map[key];
            else
                ret = default(V);
            return ret;
        }

        /// <summary>
        /// Pairs are written in enumeration order with no separator between them. A map holding 1→5
        /// and 2→7 gives [{1,5}{2,7}], and an empty map gives [].
        /// </summary>
        public static string Output<K, V>(this Dictionary<K, V> map)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            foreach (var kv in map)
            {
                builder.Append("{");
                builder.Append(kv.Key);
                builder.Append(",");
                builder.Append(kv.Value);
                builder.Append("}");
            }
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Both bounds are inclusive, so 5.In(1, 5) is true. NotIn is its exact complement. If min
        /// exceeds max, In is false for every value.
        /// </summary>
        public static bool In(this int v, int min, int max)
        {
            return v >= min && v <= max;
        }

        public static bool NotIn(this int v, int min, int max)
        {
            return v < min || v > max;
        }
    }
}

/*
 * Shares reusable List<T> and HashSet<T> instances through static pools whose Get and Release
 * forward to an ObjectPool. Each pool is built with no get action and a release action that clears
 * the collection.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ElsaNo
{
    /// <summary>
    /// Static fields of a generic class are per type argument, so ListPool&lt;int&gt; and
    /// ListPool&lt;string&gt; hold separate pools.
    /// </summary>
    internal static class ListPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly ObjectPool<System.Collections.Generic.List<T>> s_ListPool = new ObjectPool<System.Collections.Generic.List<T>>(null, l => l.Clear());
        public static System.Collections.Generic.List<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(System.Collections.Generic.List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
    /// <summary>
    /// Built the same way as ListPool. The field keeps the name s_ListPool, but it holds HashSet
    /// instances.
    /// </summary>
    internal static class HashSetPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly ObjectPool<System.Collections.Generic.HashSet<T>> s_ListPool = new ObjectPool<System.Collections.Generic.HashSet<T>>(null, l => l.Clear());
        public static System.Collections.Generic.HashSet<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(System.Collections.Generic.HashSet<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}

// Shared by the stand-ins keyed over time (AnimationCurve, Gradient): their keys kept sorted by
// time, and a value blended linearly between the two keys around a time.
using System;

namespace UnityEngine
{
    internal static class TimeKeys
    {
        // A sorted copy of the keys (none for null).
        internal static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var sorted = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(sorted, (a, b) => time(a).CompareTo(time(b)));
            return sorted;
        }

        // The first/last key's value before/after the keys, linear in between; the keys must not be empty.
        internal static TValue Blend<TKey, TValue>(TKey[] keys, float at, Func<TKey, float> time, Func<TKey, TValue> value, Func<TValue, TValue, float, TValue> lerp)
        {
            if (at <= time(keys[0])) return value(keys[0]);
            for (int i = 1; i < keys.Length; i++)
            {
                float from = time(keys[i - 1]), to = time(keys[i]);
                if (at <= to)
                {
                    return lerp(value(keys[i - 1]), value(keys[i]), to > from ? (at - from) / (to - from) : 1f);
                }
            }
            return value(keys[keys.Length - 1]);
        }
    }
}

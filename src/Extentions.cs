/*
 * Gives small extension helpers for collections and enums: cloning a dictionary's values, keying
 * parsed settings rows by their first value, inserting or replacing a dictionary entry, reading an
 * enum value's Description attribute, and shuffling a list in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

public static class Extentions
{
    /// <summary>
    /// Keeps the source's comparer, so key matching rules carry over; values are cloned through
    /// ICloneable, while keys are shared.
    /// </summary>
    public static Dictionary<TKey, TValue> CloneDictionaryCloningValues<TKey, TValue>(this Dictionary<TKey, TValue> original) where TValue : ICloneable
    {
        Dictionary<TKey, TValue> ret = new Dictionary<TKey, TValue>(original.Count, original.Comparer);
        foreach (KeyValuePair<TKey, TValue> entry in original)
        {
            ret.Add(entry.Key, (TValue)entry.Value.Clone());
        }

        return ret;
    }

    /// <summary>
    /// Each row is keyed by the string of its first entry, so the first column acts as the row's
    /// identifier.
    /// </summary>
    public static Dictionary<string,Dictionary<string,object>> MapData(this List<Dictionary<string,object>> parsedData)
    {
        Dictionary<string, Dictionary<string, object>> mapedDictionaries = new Dictionary<string, Dictionary<string, object>>();
        foreach (var dataSetting in parsedData)
        {
            // An empty row makes First throw, and a repeated identifier throws with that
            // identifier in the message.
            if (mapedDictionaries.ContainsKey(dataSetting.First().Value.ToString()))
            {
                throw new Exception(string.Format("already exist {0}", dataSetting.First().Value.ToString()));
            }

            mapedDictionaries.Add(dataSetting.First().Value.ToString(), dataSetting);
        }

        return mapedDictionaries;
    }

    /// <summary>
    /// Has the same effect as the indexer setter: it adds a missing key or overwrites an existing
    /// value.
    /// </summary>
    public static void AddValue<T,K>(this Dictionary<T,K> dict, T key, K value)
    {
        if(!dict.ContainsKey(key))
        {
            dict.Add(key, value);
        }
        else
        {
            dict[key] = value;
        }
    }

    public static string ToDescription<T>(this T val) where T : struct, IConvertible
    {
        // Looks up the enum field named by the value; a value with no field of that name makes
        // GetField return null, and the call then throws.
        DescriptionAttribute[] attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        return attributes.Length > 0 ? attributes[0].Description : string.Empty;
    }

    public static IList<T> Shuffle<T>(this IList<T> list)
    {
        // The seed is the millisecond part of the current time, from 0 to 999.
        System.Random rng = new System.Random(DateTime.Now.Millisecond);
        int n = list.Count;
        // Fisher-Yates in place: for three items, n=2 swaps index 2 with a random index from 0 to
        // 2, then n=1 swaps index 1 with index 0 or 1.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        // The same list is returned after it has been reordered, so calls can be chained.
        return list;
    }
}

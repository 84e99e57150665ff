/*
 * Draws keys from a dictionary with chance proportional to their integer weights using
 * UnityEngine.Random; GetListWeightedRandom repeats single draws without replacement to give a
 * weighted shuffle of all keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeightedRandom
{

    public static KeyValuePair<TKey, int> GetWeightedRandom<TKey>(Dictionary<TKey, int> dic)
    {
        int _cumulativeWeight = 0;
        int totalWeight = 0;
        int _randFromTotalWeight = 0;
        KeyValuePair<TKey, int> ret = dic.First();
        foreach (var pair in dic)
        {
            totalWeight += pair.Value;
        }
        _randFromTotalWeight = UnityEngine.Random.Range(0, totalWeight);
        foreach (var pair in dic)
        {
            // With A 50, B 30, C 20 and a draw of 0 to 99, 0 to 49 gives A, 50 to 79 gives B and
            // 80 to 99 gives C; a zero-weight entry is never picked unless all weights are zero,
            // when the last entry is returned.
            if (_randFromTotalWeight < _cumulativeWeight)
            {
                break;
            }
            _cumulativeWeight += pair.Value;
            ret = pair;
        }
        return ret;
    }

    public static List<TKey> GetListWeightedRandom<TKey>(Dictionary<TKey, int> dic)
    {
        Dictionary<TKey, int> copy_dic = new Dictionary<TKey, int>(dic);
        List<TKey> ret = new List<TKey>();
        // Each pass removes the drawn key from the copy, so every key appears once and an empty
        // input gives an empty list.
        while (ret.Count < dic.Count)
        {
            var _WeightedRandom = GetWeightedRandom<TKey>(copy_dic);
            copy_dic.Remove(_WeightedRandom.Key);
            ret.Add(_WeightedRandom.Key);
        }
        return ret;
    }
}

/*
 * Picks a random element or the last element of a list; an empty list has no valid index for
 * either.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    public static T RandomItem<T>(this IList<T> list)
    {
        // Range's int form excludes its maximum, so indexes run from 0 to Count-1.
        return list[Random.Range(0, list.Count)];
    }

    public static T LastItem<T>(this IList<T> list)
    {
        return list[list.Count - 1];
    }
}

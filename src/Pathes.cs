/*
 * Serializable struct wrapping a single array of Transform points.
 */
using UnityEngine;

[System.Serializable]
public struct Pathes
{
    public Transform[] points;
}

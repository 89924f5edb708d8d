/*
 * Vector3 extensions: a random offset in the XZ plane, and replacing the y component.
 */
using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// The result is always exactly radius away on the circle's edge, never inside it, and y stays
    /// the same.
    /// </summary>
    public static Vector3 RandomizeXZ(this Vector3 vector, float radius)
    {
        float angle = Random.Range(0f, 2 * Mathf.PI);
        return new Vector3(vector.x + Mathf.Cos(angle) * radius, vector.y, vector.z + Mathf.Sin(angle) * radius);
    }

    public static Vector3 XZ(this Vector3 vector, Vector3 other)
    {
        return new Vector3(vector.x, other.y, vector.z);
    }
}

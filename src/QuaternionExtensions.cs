/*
 * Gives a rotation about the vertical axis at an angle from 0 to 360 degrees.
 */
using UnityEngine;

public static class QuaternionExtensions
{
    public static Quaternion RandomYRotation()
    {
        return Quaternion.Euler(0, Random.value * 360, 0);
    }
}

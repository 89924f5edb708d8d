/*
 * Transform helpers. `Lerp` moves a transform part way toward a target's position and rotation,
 * and `Set` snaps it to a target, optionally taking scale and parent. The offset form of `Set`
 * keeps the transform's difference from an offset transform. `CopyComponent` adds a component of
 * the original's runtime type to the destination and copies its public fields by reflection.
 */
using System.Reflection;
using UnityEngine;

public static class TransformExtensions
{
    public static void Lerp(this Transform transform, Transform target, float damping)
    {
        transform.position = Vector3.Lerp(transform.position, target.position, damping);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, damping);
    }

    public static void Lerp(this Transform transform, Transform target, float positionDamping, float rotationDamping)
    {
        transform.position = Vector3.Lerp(transform.position, target.position, positionDamping);
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, rotationDamping);
    }

    public static void Set(this Transform transform, Transform target, bool setScale = false, bool setParent = false)
    {
        transform.position = target.position;
        transform.rotation = target.rotation;

        if (setScale == true) transform.localScale = target.localScale;
        if (setParent == true) transform.SetParent(target);
    }

    public static void Set(this Transform transform, Transform target, Transform offset, bool setScale = false,
        bool setParent = false)
    {
        // Example: an object 2 units above `offset` ends 2 units above `target`; Euler angles
        // shift the same way.
        transform.eulerAngles = target.eulerAngles + (transform.eulerAngles - offset.eulerAngles);
        transform.position = target.position + (transform.position - offset.position);

        if (setScale == true) transform.localScale = target.localScale;
        if (setParent == true) transform.SetParent(target);
    }

    // The extension method that actually copy values of a given component to another one
    public static T CopyComponent<T>(this GameObject go, T original, GameObject destination) where T : Component
    {
        var type = original.GetType();
        var copy = destination.AddComponent(type);
        
        // Use reflection
        var fields = type.GetFields();

        foreach (var field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }

        return copy as T;
    }

    public static Vector3 ToVector3(Transform transform)
    {
        return transform.position;
    }
}

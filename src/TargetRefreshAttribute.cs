/*
 * Attribute that attaches refresh settings to a class: a RefreshMask plus time, min and max
 * floats.
 */
using UnityEngine;

/// <summary>
/// Only one per class is allowed, and subclasses inherit the base class's settings.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class TargetRefreshAttribute : System.Attribute {
    public RefreshMask refreshType;
    public float refreshTime;
    public float refreshMin;
    public float refreshMax;
    public TargetRefreshAttribute() {}
}

/*
 * Declares two enums: three camera modes and the titan types WALKING and STANDING.
 */
using UnityEngine;

#region ENUM
public enum TPCameraMode
{
	FreeDirectional,
	FixedAngle,
	FixedPoint,
}
#endregion

public enum TitanType
{
    WALKING, STANDING
}

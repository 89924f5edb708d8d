/// <summary>
/// A building kind enum that names no members.
/// </summary>
public enum BuildingType
{
}

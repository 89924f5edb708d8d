/// <summary>
/// A serializable pair of strings: a mission step's description and its progress.
/// </summary>
[System.Serializable]
public struct MissionSteps
{
    public string description;
    public string progress;
}

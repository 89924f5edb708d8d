/// <summary>
/// Six pupil states; None comes first, so it is the default value 0.
/// </summary>
public enum PupilState
{
    None,
    School,
    Stadium,
    Swimpool,
    TennisCourt,
    EscapeFromSchool
}

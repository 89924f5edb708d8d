using System;

/// <summary>
/// One row of the localization sheet: the text shown for key in one language.
/// </summary>
[Serializable]
public class LocalizationCloudData
{
    public string key;
    public Languages language;
    public string text;
}

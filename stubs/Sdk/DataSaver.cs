// Stand-in for the maker's SDK: writes the data it keeps (PlayerPrefs) to its file.
using UnityEngine;

public static class DataSaver
{
    public static void WriteAllToFile()
    {
        PlayerPrefs.Save();
    }
}

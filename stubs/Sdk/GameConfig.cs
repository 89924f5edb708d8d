// Stand-in for the maker's remote settings SDK: the game's config, read from the settings file that ships with the game.
public static class GameConfig
{
    public static ConfigData Data
    {
        get
        {
            var data = new ConfigData();
            data.Struct = new ConfigStruct();
            data.Struct.youtube = (string)ShippedFiles.Settings()["youtube"];
            return data;
        }
    }

    public class ConfigData
    {
        public ConfigStruct Struct;
    }

    public class ConfigStruct
    {
        public string youtube;
    }
}

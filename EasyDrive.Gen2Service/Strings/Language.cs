namespace EasyDrive.Gen2Service.Strings
{
    /// <summary>
    /// The languages Gen2Service.StringDictionaryFor has string dictionaries for.
    /// </summary>
    public enum Language
    {
        English,
        chinese,
    }
}

using System;
using System.IO;

/// <summary>
/// Reads the data files shipped with the game from the Data folder beside it.
/// </summary>
public static class FileReader
{
    private const string CONFIG_FILE = "Config.json";
    private const string TEXT_FILE = "TextData.json";

    /// <summary>
    /// Config for TextManager: {"language": ["EN", ...]}.
    /// </summary>
    public static string GetConfigData()
    {
        return Read(CONFIG_FILE);
    }

    /// <summary>
    /// Texts for TextManager: {"key": {"EN": "...", "DE": "...", "FR": "..."}, ...}.
    /// </summary>
    public static string GetTextData()
    {
        return Read(TEXT_FILE);
    }

    private static string Read(string fileName)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", fileName));
    }
}

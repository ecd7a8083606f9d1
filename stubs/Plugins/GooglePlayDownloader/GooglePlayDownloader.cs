// Stands in for the Google Play expansion-file (OBB) downloader: the game's data ships with it, so no expansion file is needed.
using UnityEngine;

public static class GooglePlayDownloader
{
    public static void Download(string publicKey)
    {
    }

    /// <summary>
    /// The folder expansion files would live in: the application's data folder.
    /// </summary>
    public static string GetExpansionFilePath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Never null: with no expansion file needed, the expansion folder itself stands for the main
    /// file, so the caller goes on at once.
    /// </summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return expansionFilePath;
    }

    public static void FetchOBB()
    {
    }
}

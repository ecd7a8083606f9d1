using System;
using System.IO.Compression;
using UnityEngine;

public static class SharpZip
{
    /// <summary>
    /// Unpacks a zip archive into the output folder, replacing files that exist. Returns false
    /// when the archive cannot be read or written out.
    /// </summary>
    public static bool DecomparessFile(string zipPath, string outputPath)
    {
        try
        {
            ZipFile.ExtractToDirectory(zipPath, outputPath, true);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }
}

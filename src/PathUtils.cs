/*
 * Joins two path parts through Path.Combine.
 */
using System.IO;

public static class PathUtils
{
    public static string PathCombine(string path1, string path2)
    {
        return Path.Combine(path1, path2);
    }
}

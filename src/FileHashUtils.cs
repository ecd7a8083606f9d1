/*
 * Hashes a whole file with SHA-1 or MD5 and returns the digest as lower-case hex; each public
 * method creates and disposes its own algorithm and hands it to one helper that streams the file.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// File hashes as lower-case hex strings.
/// </summary>
public static class FileHashUtils
{
    public static string SHA1File(string path)
    {
        using (var sha1 = SHA1.Create())
        {
            return HashFile(sha1, path);
        }
    }

    public static string MD5File(string path)
    {
        using (var md5 = MD5.Create())
        {
            return HashFile(md5, path);
        }
    }

    private static string HashFile(HashAlgorithm algorithm, string path)
    {
        using (var stream = File.OpenRead(path))
        {
            return ToHex(algorithm.ComputeHash(stream));
        }
    }

    internal static string ToHex(byte[] hash)
    {
        var sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            // Two lower-case digits per byte, so 16 MD5 bytes give 32 characters.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}

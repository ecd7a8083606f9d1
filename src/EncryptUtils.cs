using System.Security.Cryptography;
using System.Text;

public static class EncryptUtils
{
    /// <summary>
    /// MD5 of the UTF-8 text as lower-case hex.
    /// </summary>
    public static string Md5(string text)
    {
        using (var md5 = MD5.Create())
        {
            return FileHashUtils.ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }
}

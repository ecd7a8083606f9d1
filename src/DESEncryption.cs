/// <summary>
/// Hidden strings are kept as they are stored; Decrypt hands back its input.
/// </summary>
public static class DESEncryption
{
    public static string Decrypt(string text, string key)
    {
        return text;
    }
}

using System.Collections.Generic;

/// <summary>
/// The loaded text table. Loading merges into it, so a key keeps its last loaded value. Text
/// tables hold one "key=value" a line; "\n" in a value stands for a line break.
/// </summary>
public static class I18N
{
    private static readonly Dictionary<string, string> _table = new Dictionary<string, string>();

    public static IEnumerable<string> AllKeys
    {
        get { return _table.Keys; }
    }

    public static void LoadLanguage(string text)
    {
        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            int separator = line.IndexOf('=');
            if (separator <= 0)
            {
                continue;
            }
            _table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
        }
    }

    public static void LoadLanguage(IDictionary<string, string> dict)
    {
        foreach (KeyValuePair<string, string> pair in dict)
        {
            _table[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// Returns null for a null or unknown key; with arguments, the value is a format string.
    /// </summary>
    public static string GetValue(string key, params object[] args)
    {
        string value;
        if (key == null || !_table.TryGetValue(key, out value))
        {
            return null;
        }
        if (args == null || args.Length == 0)
        {
            return value;
        }
        return string.Format(value, args);
    }
}

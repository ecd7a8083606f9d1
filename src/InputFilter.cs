/*
 * Cleans user text in three steps: it masks surrogate characters, passes the result through
 * FilterWordManager, and then cuts it to an optional maximum length. A separate helper removes
 * line breaks.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class InputFilter
{
    /// <summary>
    /// \p{Cs} matches each UTF-16 surrogate unit on its own, so an emoji stored as a surrogate pair
    /// becomes two asterisks.
    /// </summary>
    private static readonly Regex WordRegex = new Regex(@"\p{Cs}");

    public static string Filter(string text, out bool containFilterWorld, int maxLength = 0)
    {
        containFilterWorld = false;
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        text = WordRegex.Replace(text, "*");
        text = FilterWordManager.Filter(text, out containFilterWorld);

        // The length is cut after filtering, so the limit counts the masked text; zero or a
        // negative value means no limit.
        if (maxLength > 0)
        {
            if (text.Length > maxLength)
                text = text.Substring(0, maxLength);
        }

        return text;
    }

    /// <summary>
    /// Runs the same steps as the overload above but discards whether a filtered word was found.
    /// </summary>
    public static string Filter(string text, int maxLength = 0)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        bool contain;
        text = WordRegex.Replace(text, "*");
        text = FilterWordManager.Filter(text, out contain);

        if (maxLength > 0)
        {
            if (text.Length > maxLength)
                text = text.Substring(0, maxLength);
        }

        return text;
    }

    public static string RemoveNewline(string text)
    {
        return text.Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\r\n", string.Empty).Replace("\n\r", string.Empty);
    }
}

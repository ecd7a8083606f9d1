/// <summary>
/// Word filter over a character tree. Matching ignores case; every character of a filtered word
/// becomes '*', and at each position the longest word found there wins.
/// </summary>
public static class FilterKeyWords
{
    private const char Mask = '*';

    /// <summary>
    /// Builds the tree from the root: each word's lower-cased characters walk down, adding missing
    /// children, and its last node is marked as a word end. Null or empty words are skipped, and a
    /// repeated word only marks the same node again.
    /// </summary>
    public static FilterKeyWordsNode Init(string[] words)
    {
        var root = new FilterKeyWordsNode();
        foreach (string word in words)
        {
            if (string.IsNullOrEmpty(word))
            {
                continue;
            }
            FilterKeyWordsNode node = root;
            foreach (char c in word)
            {
                char key = char.ToLowerInvariant(c);
                FilterKeyWordsNode child;
                if (!node.Children.TryGetValue(key, out child))
                {
                    child = new FilterKeyWordsNode();
                    node.Children[key] = child;
                }
                node = child;
            }
            node.IsWordEnd = true;
        }
        return root;
    }

    /// <summary>
    /// For each start i, follows the tree along the text, remembers the longest word end reached,
    /// masks that span and jumps past it; with no match it moves on one character. Words "ab" and
    /// "abc" on "xAbcd" give "x***d".
    /// </summary>
    public static string Replace(FilterKeyWordsNode root, string text, out bool containFilterWord)
    {
        containFilterWord = false;
        // Masking writes to this copy while matching still reads text.
        char[] result = text.ToCharArray();
        int i = 0;
        while (i < text.Length)
        {
            int matchLength = 0;
            FilterKeyWordsNode node = root;
            for (int j = i; j < text.Length; j++)
            {
                if (!node.Children.TryGetValue(char.ToLowerInvariant(text[j]), out node))
                {
                    break;
                }
                if (node.IsWordEnd)
                {
                    matchLength = j - i + 1;
                }
            }
            if (matchLength > 0)
            {
                containFilterWord = true;
                for (int k = i; k < i + matchLength; k++)
                {
                    result[k] = Mask;
                }
                // Characters inside a masked span are never tried as new starts.
                i += matchLength;
            }
            else
            {
                i++;
            }
        }
        return new string(result);
    }
}

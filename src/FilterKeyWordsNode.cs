using System.Collections.Generic;

/// <summary>
/// A node of the filter word tree: one character step, marked where a word ends.
/// </summary>
public class FilterKeyWordsNode
{
    public readonly Dictionary<char, FilterKeyWordsNode> Children = new Dictionary<char, FilterKeyWordsNode>();

    public bool IsWordEnd;
}

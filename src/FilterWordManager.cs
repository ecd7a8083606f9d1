/*
 * Loads the FilterWords asset through ABManager and builds a keyword tree from it on a separate
 * LM.Loom thread. Until that build finishes, Filter returns the text unchanged. Afterwards it
 * replaces matches through FilterKeyWords.Replace and reports whether any word matched.
 */
using System.Threading;
using UnityEngine;

public static class FilterWordManager
{
    private static FilterKeyWordsNode _root;
    private static bool _inited = false;

    public static void Init()
    {
        // Cleared first so that Filter passes text through while a rebuild runs, even if an
        // earlier tree is still in _root.
        _inited = false;
        var filterWords = ABManager.LoadAsset<FilterWords>("filterwords", "FilterWords");
        if (filterWords != null)
        {
            LM.Loom.StartSingleThread(InitFilterWords, filterWords.Words, System.Threading.ThreadPriority.Normal, true);
        }
    }

    static void InitFilterWords(object words)
    {
        var wordsArr = (string[])words;

        _root = FilterKeyWords.Init(wordsArr);

        // Set only after _root has been assigned, so Filter never uses a tree that is still being
        // built.
        _inited = true;
    }

    public static string Filter(string text, out bool containFilterWorld)
    {
        containFilterWorld = false;
        if (_root == null)
        {
            return text;
        }

        if (_inited)
        {
            return FilterKeyWords.Replace(_root, text, out containFilterWorld);
        }
        else
        {
            return text;
        }
    }
}

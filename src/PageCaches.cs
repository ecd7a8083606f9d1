/*
 * Keeps an app-wide registry of pages by name and a stack of open pop-up pages. GetPage fills the
 * registry lazily by finding scene objects by name. Push and pop calls must be paired in order,
 * and each pop must match the current top. Unload destroys every cached page and empties both
 * collections, while the singleton's own GameObject survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageCaches : MonoSingleton<PageCaches>
{
    private readonly Dictionary<string, AbstractPage> _caches = new Dictionary<string, AbstractPage>();
    private readonly Stack<AbstractPage> _popPageStack = new Stack<AbstractPage>();

    public AbstractPage GetPage(string pageName)
    {
        // Destroyed Unity objects compare equal to null, so a stale entry is dropped and the page
        // is looked up again.
        if (_caches.ContainsKey(pageName) && _caches[pageName] == null)
        {
            _caches.Remove(pageName);
        }
        if (!_caches.ContainsKey(pageName))
        {
            // GameObject.Find only finds active objects. If no object is found, or it has no
            // AbstractPage, the name stays uncached and null is returned.
            GameObject pageGo = GameObject.Find(pageName);
            if (pageGo != null)
            {
                AbstractPage page = pageGo.GetComponent<AbstractPage>();
                if (page != null)
                {
                    _caches.Add(pageName, page);
                }
            }
        }

        return _caches.ContainsKey(pageName) ? _caches[pageName] : null;
    }

    public void Add(string pagaName, AbstractPage page)
    {
        // A name that is already cached keeps its first page; later adds are ignored.
        if (!_caches.ContainsKey(pagaName))
        {
            _caches.Add(pagaName, page);
        }
    }

    public void PushPopPageToStack(AbstractPage page)
    {
        if (_popPageStack.Contains(page))
        {
            Debug.LogError(page.PageName + " aready in stack, this must be has something wrong!");
            return;
        }
        _popPageStack.Push(page);
    }

    public void PopPopPageFromStack(AbstractPage page)
    {
        // Only the top page can be popped; any other page logs an error and leaves the stack
        // unchanged.
        if (_popPageStack.Count > 0 && _popPageStack.Peek() == page)
        {
            _popPageStack.Pop();
        }
        else
        {
            Debug.LogError(page.PageName + " not on TopStack this must be has something wrong!");
        }
    }

    public AbstractPage CurrentPopPage
    {
        get { return _popPageStack.Count > 0 ? _popPageStack.Peek() : null; }
    }

    public bool AnyPopPageOn()
    {
        return _popPageStack.Count > 0;
    }
    
    [InspectorButton]
    void DebugPopPageToStack()
    {
        // Stack enumeration lists the top page first.
        foreach (var page in _popPageStack)
        {
            Debug.Log(page.PageName);
        }
    }

    public void Unload()
    {
        foreach (var page in _caches.Values)
        {
            DestroyImmediate(page.gameObject);
        }
        _caches.Clear();
        _popPageStack.Clear();
    }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected override void Release()
    {
    }
}

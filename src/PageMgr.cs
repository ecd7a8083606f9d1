/*
 * Loads, caches, shows and hides UI pages by name. GetPage is the single lookup: it returns a page
 * cached in PageCaches.InstAC or, when allowed, instantiates the prefab that PageLoader returns
 * and caches it. The public Show methods go through the private Show, which rewires the page's
 * lifecycle events and passes a PageType. They then set sibling order so base pages sit behind and
 * pop, block and mask pages sit on top. PageLoader and UIParent must be set before pages can be
 * created or shown.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public static class PageMgr
{
    /// <summary>
    /// Maps a page name to its prefab; while it is null, GetPage and PreLoadPage create nothing and
    /// only pages already in the cache are found.
    /// </summary>
    public static Func<string, GameObject> PageLoader;
    public static Transform UIParent;
    public static Transform TextTipParent;
    /// <summary>
    /// Holds the name and parent instance ID of the latest base page, so it can be hidden when
    /// another base page replaces it under the same parent.
    /// </summary>
    private static ScenePage _currentBasePage;

    /// <summary>
    /// Fetches or creates the page under UIParent and forwards the show call; returns null without
    /// showing anything when no page can be found or made.
    /// </summary>
    private static AbstractPage Show(string pageName, PageType pageType, PageParam param)
    {
        AbstractPage abstractPage = PageMgr.GetPage(pageName, PageMgr.UIParent, true);
        if (abstractPage != null)
        {
            abstractPage.DissmissEvent.RemoveAllListeners();
            abstractPage.DissmissEvent.AddListener(new UnityAction<AbstractPage>(PageMgr.OnPageDismiss));
            abstractPage.FinishDissmissEvent.RemoveAllListeners();
            abstractPage.FinishDissmissEvent.AddListener(new UnityAction<AbstractPage>(PageMgr.OnPageFinishDismiss));
            abstractPage.BringInEvent.RemoveAllListeners();
            abstractPage.BringInEvent.AddListener(new UnityAction<AbstractPage>(PageMgr.OnPageBringIn));
            abstractPage.FinisBringInEvent.RemoveAllListeners();
            abstractPage.FinisBringInEvent.AddListener(new UnityAction<AbstractPage>(PageMgr.OnPageFinishBringIn));
            abstractPage.Show(pageName, pageType, param);
        }
        return abstractPage;
    }

    public static AbstractPage Hide(string pageName)
    {
        // With a null parent and creation off, hiding never instantiates a page and never moves
        // it.
        AbstractPage page = PageMgr.GetPage(pageName, (Transform)null, false);
        if (page != null)
            page.Hide();
        return page;
    }

    public static AbstractPage ShowBasePage(string pageName, PageParam param = null)
    {
        // The page is fetched or created here first, so a page that cannot be made returns null
        // before the current base page is hidden.
        if (PageMgr.GetPage(pageName, PageMgr.UIParent, true) == null)
            return (AbstractPage)null;
        // The old base page is hidden only when it was shown under the current UIParent and has a
        // different name. For example, if Home was shown under parent 100, showing Shop under
        // parent 100 hides Home, but showing it under parent 200 leaves Home up.
        if (PageMgr._currentBasePage != null && PageMgr.UIParent.gameObject.GetInstanceID() == PageMgr._currentBasePage.ParentId && PageMgr._currentBasePage.PageName != pageName)
            PageMgr.Hide(PageMgr._currentBasePage.PageName);
        AbstractPage abstractPage = PageMgr.Show(pageName, PageType.BasePage, param);
        if (PageMgr._currentBasePage == null)
            PageMgr._currentBasePage = new ScenePage()
            {
                PageName = pageName,
                ParentId = PageMgr.UIParent.gameObject.GetInstanceID()
            };
        else
        {
            PageMgr._currentBasePage.PageName = pageName;
            PageMgr._currentBasePage.ParentId = PageMgr.UIParent.gameObject.GetInstanceID();
        }
        // As first sibling, the base page renders behind every other page under the same parent.
        abstractPage.transform.SetAsFirstSibling();
        return abstractPage;
    }

    public static AbstractPage ShowPopPage(string pageName, PageParam param = null)
    {
        AbstractPage abstractPage = PageMgr.Show(pageName, PageType.PopPage, param);
        // As last sibling it renders above earlier siblings, so the newest pop page is on top.
        abstractPage.transform.SetAsLastSibling();
        return abstractPage;
    }

    public static AbstractPage ShowBlockPage(string pageName, PageParam param = null)
    {
        AbstractPage abstractPage = PageMgr.Show(pageName, PageType.BlockPage, param);
        abstractPage.transform.SetAsLastSibling();
        return abstractPage;
    }

    public static AbstractPage ShowMaskPage(string pageName, PageParam param = null)
    {
        AbstractPage abstractPage = PageMgr.Show(pageName, PageType.MaskPage, param);
        abstractPage.transform.SetAsLastSibling();
        return abstractPage;
    }

    public static void RefreshPopPage(string pageName, PageParam param = null)
    {
        // Refreshes only a page that already exists and is currently shown; it never creates one,
        // nor reopens a page that is closing.
        AbstractPage page = PageMgr.GetPage(pageName, PageMgr.UIParent, false);
        if (page == null || !page.Shown || page.IsDismissing)
            return;
        page.Show(pageName, PageType.PopPage, param);
    }

    public static AbstractPage ShowBaseTabPage(string parentPageName, string pageName, PageParam param = null)
    {
        // The tab receives the same param as its parent page.
        return PageMgr.ShowBasePage(parentPageName, param).ShowTabPage(pageName, param);
    }

    public static AbstractPage ShowPopTabPage(string parentPageName, string pageName, PageParam param = null)
    {
        return PageMgr.ShowPopPage(parentPageName, param).ShowTabPage(pageName, param);
    }

    public static void RefreshPopTabPage(string parentPageName, string pageName, PageParam param = null)
    {
        AbstractPage page = PageMgr.GetPage(parentPageName, PageMgr.UIParent, false);
        // Refreshes only when the parent is visible, not closing, and its current tab's GameObject
        // name equals pageName; if a different tab is shown, nothing changes.
        if (page == null || !page.Shown || page.IsDismissing || (page.CurrentShownTabPage == null || !(page.CurrentShownTabPage.name == pageName)))
            return;
        page.Show(parentPageName, PageType.PopPage, param);
        page.ShowTabPage(pageName, param);
    }

    public static AbstractPage GetPage(string pageName, Transform parentTransform = null, bool createIfNot = true)
    {
        if (!string.IsNullOrEmpty(pageName))
        {
            AbstractPage page1 = PageCaches.InstAC.GetPage(pageName);
            if (page1 != null)
            {
                if (parentTransform != null)
                    page1.transform.SetParent(parentTransform, false);
                return page1;
            }
            if (createIfNot && PageMgr.PageLoader != null)
            {
                GameObject gameObject1 = PageMgr.PageLoader(pageName);
                if (gameObject1 != null)
                {
                    GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject1, parentTransform);
                    if (gameObject2 != null)
                    {
                        // Renaming replaces the "(Clone)" suffix Instantiate adds, so the object's
                        // name matches its cache key.
                        gameObject2.name = pageName;
                        AbstractPage component = gameObject2.GetComponent<AbstractPage>();
                        if (component != null)
                        {
                            PageCaches.InstAC.Add(pageName, component);
                            return component;
                        }
                    }
                }
            }
        }
        return (AbstractPage)null;
    }

    public static void PreLoadPage(string pageName)
    {
        // Creates a page in advance under UIParent and deactivates it, so a later GetPage finds it
        // in the cache instead of instantiating it.
        AbstractPage page = PageCaches.InstAC.GetPage(pageName);
        if (page != null || PageMgr.PageLoader == null)
            return;
        GameObject gameObject1 = PageMgr.PageLoader(pageName);
        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject1, PageMgr.UIParent);
        if (gameObject2 == null)
            return;
        gameObject2.name = pageName;
        AbstractPage component = gameObject2.GetComponent<AbstractPage>();
        if (component != null)
            PageCaches.InstAC.Add(pageName, component);
        // The object is deactivated even when it has no AbstractPage, so a preloaded object stays
        // hidden until it is shown.
        gameObject2.SetActive(false);
    }

    private static void OnPageBringIn(AbstractPage page)
    {
    }

    private static void OnPageFinishBringIn(AbstractPage page)
    {
    }

    private static void OnPageFinishDismiss(AbstractPage page)
    {
    }

    private static void OnPageDismiss(AbstractPage page)
    {
    }

    public static bool IsPageActice(string pageName)
    {
        // Returns true only for a cached page that is active in the hierarchy. An uncached name or
        // a preloaded page that is still inactive gives false, and nothing is created.
        if (!string.IsNullOrEmpty(pageName))
        {
            AbstractPage page = PageCaches.InstAC.GetPage(pageName);
            if (page != null && page.gameObject.activeInHierarchy)
                return true;
        }
        return false;
    }
}

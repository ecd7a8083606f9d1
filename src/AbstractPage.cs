/*
 * Base class for UI pages. It binds a RootModelView to the page and runs each page through create,
 * bring-in, refresh and dismiss. Show merges parameters and either refreshes a page that is
 * already open or activates it and plays its child PageTweeners forward. Hide first hides the
 * current tab page, then plays the tweens in reverse, and the end of dismissal deactivates the
 * GameObject. Each stage calls a virtual hook, invokes a UnityEvent and broadcasts a Messenger
 * message carrying PageName. Tab pages come from PageMgr under ChildrenPageParent and point back
 * through ParentPage.
 */
using UnityEngine;
using System;
using UIBinding;

public abstract class AbstractPage : MonoBehaviourContext
{
    public RootModelView _view;

    [NonSerialized]
    public PageType PageType = PageType.CommonPage;

    /// <summary>
    /// Starts as an empty array rather than null; Init fills it once.
    /// </summary>
    PageTweener[] _tweens = new PageTweener[] { };
    [NonSerialized]
    public string PageName;
	public PageParam Param = new PageParam ();
	public Transform ChildrenPageParent;

    [NonSerialized]
    public AbstractPage ParentPage;

    bool _inited = false;
    [NonSerialized]
    public bool Shown = false;

    [NonSerialized]
    public AbstractPage CurrentShownTabPage;

    public class PageEvent : UnityEngine.Events.UnityEvent<AbstractPage>
    {
    }

    public PageEvent DissmissEvent = new PageEvent();
    public PageEvent FinishDissmissEvent = new PageEvent();
    public PageEvent BringInEvent = new PageEvent();
    public PageEvent FinisBringInEvent = new PageEvent();

    /// <summary>
    /// The flags mark the phase. FinishBringIn and FinishDismiss act only when their own flag is
    /// set, which lets both share one tween callback.
    /// </summary>
    bool _bringIn = false;//开始进入
    bool _finishedBringIn = false;//完成进入
    bool _dismiss = false;

    /// <summary>
    /// Set by OnApplicationQuit so that OnDestroy skips dismissal during shutdown.
    /// </summary>
    bool _appQuit = false;

    public abstract void OnCreate();

    public abstract void OnBringIn();

    protected AbstractPage()
    {
    }

    /// <summary>
    /// Looked up lazily. While the component is missing, every access logs an error and returns
    /// null, and the callers check for null.
    /// </summary>
    protected UIBinding.RootModelView View
    {
        get
        {
            if (_view == null)
            {
                _view = GetComponent<UIBinding.RootModelView>();

                if (_view == null)
                {
                    Debug.LogError("RootModelView not exit");
                }
            }

            return _view;
        }
    }

    /// <summary>
    /// Binds the page itself as the view's context. AbstractPage&lt;T&gt; overrides this without
    /// calling it.
    /// </summary>
    protected virtual void Awake()
    {
        if (View != null)
        {
            View.SetContext(this);
        }
    }

	public string ReturnPage
	{
		get
		{
			return (string)Param ["ReturnPage"];
		}
	}

    void Init()
    {
        if (!_inited)
        {
            _tweens = GetComponentsInChildren<PageTweener>();

            foreach (PageTweener tween in _tweens)
            {
                if (tween != null)
                {
                    // Every tween's finish calls both handlers, and the phase flag picks which one
                    // acts. With several tweens, the first to finish completes the phase, and the
                    // later ones find the flag already cleared.
                    tween.OnFinish += FinishBringIn;
                    tween.OnFinish += FinishDismiss;
                }
            }

            // OnCreate runs only once, before the first bring-in.
            OnCreate();

            _inited = true;
        }
    }

    public void Show(string pageName, PageType pageType, PageParam param)
    {
		// Incoming parameters go into the page's own Param, which persists across shows, and then
		// keys holding null are stripped.
		Param.MergeStringKeys(param);
		Param.StripKeysWithNullValues ();

        PageName = pageName;
        PageType = pageType;

        // Showing a page that is already open only refreshes it. It does not replay the entry
        // animation or raise the bring-in events again. A page still closing is brought in again.
        if (Shown && !_dismiss)
        {
            OnRefresh();
        }
        else
        {
            Init();
            // The GameObject is activated before BringIn, so the tweens run on an active object.
            SetActive(gameObject, true);

            Shown = true;
            _dismiss = false;
            BringIn();
        }
    }

    public virtual void OnRefresh()
    {
    }


    /// <summary>
    /// A tab page with a different name is hidden first. Asking again for the current tab's name
    /// keeps it and goes through Show, which then only refreshes it. If PageMgr returns null, the
    /// method returns null.
    /// </summary>
    public virtual AbstractPage ShowTabPage(string pageName, PageParam param = null)
    {
        if (CurrentShownTabPage != null && CurrentShownTabPage.PageName != pageName)
        {
            CurrentShownTabPage.Hide();
            CurrentShownTabPage = null;
        }

        AbstractPage page = PageMgr.GetPage(pageName, ChildrenPageParent, true);

        if (page != null)
        {
            page.ParentPage = this;

            CurrentShownTabPage = page;

            CurrentShownTabPage.Show(pageName, global::PageType.TabPage, param);

            return CurrentShownTabPage;
        }

        return null;
    }

    /// <summary>
    /// A request is ignored until the entry animation has finished. Hiding during bring-in, or
    /// hiding a page that is not shown, does nothing.
    /// </summary>
    public void Hide()
    {
        if (_inited && Shown && _finishedBringIn)
        {
            if (CurrentShownTabPage != null)
            {
                CurrentShownTabPage.Hide();
            }

            Dismiss();
        }
    }

    void BringIn()
    {
        _bringIn = true;
        // Cleared here so that Hide is refused until this bring-in completes.
        _finishedBringIn = false;

        // OnRefresh runs before OnBringIn, so the refresh hook fires on both branches of Show.
        OnRefresh();
        OnBringIn();
        BringInEvent.Invoke(this);
        Messenger<string>.Broadcast("PageBringInEvt", PageName);

        //播放Page入场动画
        if (_tweens.Length > 0)
        {
            foreach (PageTweener tween in _tweens)
            {
                if (tween != null)
                {
                    tween.PlayForward();
                }
            }
        }
        else
        {
            // With no tweens, bring-in completes synchronously inside Show.
            FinishBringIn();
        }
    }

    public bool IsFinishedBringIn
    {
        get { return _finishedBringIn; }
    }

    /// <summary>
    /// True while the exit animation plays: the page is still Shown, but a Show brings it in again.
    /// </summary>
    public bool IsDismissing
    {
        get { return _dismiss; }
    }

    void FinishBringIn()
    {
        if (_bringIn)
        {
            _finishedBringIn = true;
            _bringIn = false;

            OnFinishBringIn();
            FinisBringInEvent.Invoke(this);
            Messenger<string>.Broadcast("PageFinishBringInEvt", PageName);
        }
    }

    void Dismiss()
    {
        _dismiss = true;
        OnDismiss();
        DissmissEvent.Invoke(this);
        Messenger<string>.Broadcast("PageDismissEvt", PageName);

        if (_tweens.Length > 0)
        {
            foreach (PageTweener tween in _tweens)
            {
                if (tween != null)
                {
                    tween.PlayReverse();
                }
            }
        }
        else
        {
            // With no tweens, the page deactivates at once, inside Hide.
            FinishDismiss();
        }
    }

    void FinishDismiss()
    {
        if (_dismiss)
        {
            _dismiss = false;

            // Shown becomes false only after deactivation, so IsDismissing and Shown are both true
            // during the exit animation.
            SetActive(gameObject, false);

            Shown = false;

            OnFinishDismiss();
            FinishDissmissEvent.Invoke(this);
            Messenger<string>.Broadcast("PageFinishDismissEvt", PageName);
        }
    }

    /// <summary>
    /// Calls GameObject.SetActive only when activeInHierarchy differs from the wanted state.
    /// </summary>
    static void SetActive(GameObject go, bool state)
    {
        if (go.activeInHierarchy != state)
        {
            go.SetActive(state);
        }
    }

    public virtual void OnFinishBringIn()
    {
    }

    public virtual void OnDismiss()
    {
    }

    public virtual void OnFinishDismiss()
    {
    }

    /// <summary>
    /// A page destroyed while shown still gets its dismissal hooks, events and broadcasts, except
    /// during application quit.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (!_appQuit && _inited && Shown)
        {
            Dismiss();
        }
    }

    void OnApplicationQuit()
    {
        _appQuit = true;
    }
}


/// <summary>
/// Binds the view to a model of type T instead of to the page.
/// </summary>
public abstract class AbstractPage<T> : AbstractPage where T : AbstractMode
{
    public T StandardModel;

    protected AbstractPage()
        : base()
    {
    }

    protected override void Awake()
    {
        if (null != View)
        {
            if (null == StandardModel)
            {
                //自动创建数据绑定Model

                try
                {
                    // T needs a public constructor taking this page. If Activator throws, the
                    // exception is logged and the view gets no context.
                    StandardModel = System.Activator.CreateInstance(typeof(T), new object[] { this }) as T;

                    if (null != StandardModel)
                    {
                        View.SetContext(StandardModel);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            else
            {
                // A model assigned in the inspector is used as it is.
                View.SetContext(StandardModel);
            }
        }
    }
}

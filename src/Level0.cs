/*
 * Runs the first loading scene. Awake points the UI bindings and PageMgr at their loaders and this
 * canvas, then attaches an AppUpdateMgr that holds this level as its LoadingLevel. Start runs its
 * steps strictly in order, each waiting for the one before: it blocks until the network is
 * reachable, then passes the loading tip through TempData and moves on to Level1.
 */
using System.Collections;
using UnityEngine;

public class Level0 : LoadingLevel
{
    public Transform CanvasTrans;
    private AppUpdateMgr _appUpdateMgr;

    protected override void Awake()
    {
        UIBinding.TextBinding.I18NModifier = LanguageManager.GetValue;
        UGUIImageBinding.SpriteLoader = Loader.SpriteLoader;
        UGUIRuntimeImageBinding.RuntimeSpriteLoader = Loader.RuntimeSpriteLoader;
        UGUIRawImageBinding.TextureLoader = Loader.TextureLoader;
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        PageMgr.PageLoader = Loader.UIPrefabLoader;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PageMgr.UIParent = CanvasTrans;
        PageMgr.TextTipParent = null;
        base.Awake();
        // The manager is added after base.Awake, so it already exists when Start runs its
        // coroutines.
        _appUpdateMgr = gameObject.AddComponent<AppUpdateMgr>();
        _appUpdateMgr.LoadingLevel = this;
    }

    IEnumerator Start()
    {
        SetLoadingProgress(0f, 0.4f, 0.2f, "PrepareAssets");

        yield return StartCoroutine(ObbManager.DownloadOBB());

        yield return StartCoroutine(_appUpdateMgr.SyncAssetManifest());

        // When offline, the progress bar stops and a dialog is shown once. The loop below then
        // polls every frame until reachability returns, after which the dialog is hidden.
        if(!AppSettings.InternetReachabe)
        {
            StopLoadProgress();
            DialogPage.Show("ConnectFailed", "NotReachable","Ok", null, true);
        }
        while (!AppSettings.InternetReachabe)
        {
            Debug.LogWarning("internet NotReachable");
            yield return null;
        }

        PageMgr.Hide("DialogPage");
        SetLoadingProgress(-1f, 0.7f, 0.1f, "UpdateAssets");
        yield return StartCoroutine(_appUpdateMgr.CheckAppState());

        yield return StartCoroutine(_appUpdateMgr.CheckVersionUpdate());

        yield return StartCoroutine(_appUpdateMgr.CheckAssetUpdate());

        MonoSingletonAC<TempData>.Inst.Put("LoadingTip",StandardModel.LoadingTip);
        LevelManager.LoadToLevel1();
    }
}

/*
 * Drives a timed loading bar. Update advances _progress by _progressSpeed per second, clamps it to
 * 0.._maxProgress and publishes it with a text to StandardModel, while the setters move the cap
 * and the speed. SetDownloadProgress and StopLoadProgress pause the bar so an outside value can be
 * shown, and a sceneLoaded handler speeds up the finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;

[Hotfix]
public class LoadingLevel : AbstractPage<LoadingModel>
{
    private float _maxProgress = 1f;
    private float _progressSpeed = 0.2f;
    private float _progress;

    /// <summary>
    /// <!-- begin_developer_doc -->
    /// 加载进度的显示文字
    /// <!-- end_developer_doc -->
    /// </summary>
    private string _progressText;

    public LoadingFontMgr LoadingFontMgr;

    private bool _loadingRunning = true;

    private const string DefaultLoadingText = "Loading";

    public void SetLoadingProgress(float start, float max, float speed, string text)
    {
        if (start >= 0f)
        {
            _progress = start;
        }

        // Example: SetLoadingProgress(0, 0.7, 1, "Loading") lets the bar reach 0.7 after 0.7
        // seconds and hold there until the cap is raised. A negative start keeps the current
        // progress.
        _maxProgress = Mathf.Clamp01(max);
        _progressSpeed = speed;
        _progressText = LanguageManager.GetValue(text);
        _loadingRunning = true;
    }

    public void StopLoadProgress()
    {
        _loadingRunning = false;
    }

    protected void ResumeLoadProgress()
    {
        _loadingRunning = true;
    }

    /// <summary>
    /// 等待进度条设定到一定值得时候加载新场景
    /// </summary>
    /// <param name="max"> 设定到多少进度 </param>
    /// <param name="time"> 到达还需要的时间 </param>
    /// <returns> </returns>
    public IEnumerator WaitForFilled(float max = 1f, float time = 0.5f)
    {
        if (_progress < max && time > 0f)
        {
            _maxProgress = max;
            // Speed is 1/time units per second whatever gap is left, so starting from 0.5 with
            // time 0.5 the bar climbs at 2 per second and reaches the cap in 0.25 seconds.
            _progressSpeed = 1 / time;
            yield return Yielders.GetWaitForSeconds(time);
        }
    }

    /// <summary>
    /// 重新设定进度条速度 自动计算时间
    /// </summary>
    /// <param name="max"> </param>
    /// <param name="leftTime"> </param>
    public void SetSpeed(float max, float leftTime)
    {
        _maxProgress = max;
        if (_progress < max)
        {
            float diffancer = max - _progress;
            // Example: progress 0.7, max 1 and leftTime 0.4 give 0.75 per second. If progress is
            // already at or above max, the speed is left unchanged.
            _progressSpeed = diffancer / leftTime;
        }
    }

    private void Update()
    {
        if (string.IsNullOrEmpty(StandardModel.Logo))
        {
            StandardModel.Logo = UIDataUtils.GetLoadingLogo();
        }
        if (_loadingRunning)
        {
            _progress += Time.deltaTime * _progressSpeed;
            _progress = Mathf.Clamp(_progress, 0, _maxProgress);
            StandardModel.LoadingProgress = _progress;
            if (string.IsNullOrEmpty(_progressText))
            {
                _progressText = LanguageManager.GetValue(DefaultLoadingText);
            }
            StandardModel.LoadingText = _progressText;
        }

        // The tip, like the logo above, is filled in even while progress is paused.
        if (string.IsNullOrEmpty(StandardModel.LoadingTip))
        {
            StandardModel.LoadingTip = LanguageManager.GetRandomLoadingTip();
        }
    }

    public void SetDownloadProgress(float progress, string text)
    {
        _loadingRunning = false;
        StandardModel.LoadingProgress = progress;
        StandardModel.LoadingText = text;
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // The handler is removed in OnDestroy, since otherwise the static event would keep calling
        // this destroyed object.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode loadingMode)
    {
        if (LevelManager.IsStartFromBegin)
        {
            if (scene.name == TerrainName.CK.ToString())
            {
                SetSpeed(1f, 0.4f);
            }
        }
    }
}

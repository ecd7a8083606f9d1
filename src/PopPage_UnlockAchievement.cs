/*
 * Plays a queue of achievement-unlocked banners one after another, then hides itself. OnBringIn
 * takes the queue from Param["info"], hides immediately when it is missing or empty, and otherwise
 * starts PlayAnim and moves the page under PageMgr.TextTipParent. For each dequeued entry,
 * PlayAnim sets the model's Name, slides itemTrans in, and lets PlayStarAnim show toStar stars. It
 * then slides the banner back out. The queue is consumed, so the caller's queue ends empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// View model holding the achievement name bound to the banner text.
/// </summary>
public class PopPage_UnlockAchievementModel : AbstractMode
{
    public PopPage_UnlockAchievementModel(PopPage_UnlockAchievement basePage) : base(basePage)
    {
    }
    
    //成就名称
    private readonly Property<string> _privateNameProperty = new Property<string>();

    public string Name
    {
        get { return _privateNameProperty.GetValue(); }
        set { _privateNameProperty.SetValue(value); }
    }
}
public class PopPage_UnlockAchievement : AbstractPage<PopPage_UnlockAchievementModel>
{
    public RectTransform itemTrans;
    public Animation[] animations;

    //缓动函数;
    private void HandleEaseFunction(float time, float duration, float overshootOrAmplitude, float period)
    {
        
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        Queue<UnlockAchievementInfo> infoQueue = Param.ContainsKey("info")
            ? (Queue<UnlockAchievementInfo>) Param["info"]
            : null;
        if (infoQueue == null || infoQueue.Count < 1)
        {
            Hide();
            
            return;
        }
        // StartCoroutine runs PlayAnim only up to its first yield, a one-frame wait, so the
        // reparenting below happens before any banner moves.
        StartCoroutine(PlayAnim(infoQueue));
        if (PageMgr.TextTipParent != null)
        {
            this.transform.SetParent(PageMgr.TextTipParent);
        }
    }

    IEnumerator PlayAnim(Queue<UnlockAchievementInfo> infoQueue)
    {
        yield return null;
        while (infoQueue.Count > 0)
        {
            UnlockAchievementInfo info = infoQueue.Dequeue();
            StandardModel.Name = info.name;
            RectTransform parent = GetComponent<RectTransform>();
            // Off-screen start and on-screen end positions; y stays at -180, so the banner only
            // slides horizontally.
            Vector2 initPos = new Vector2(-300, -180);
            Vector2 anchoredPos = new Vector2(270, -180);
            itemTrans.anchoredPosition = initPos;
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].gameObject.SetActive(false);
            }

            // The getter returns the captured initPos, so the slide always starts from x = -300
            // and reaches x = 270 over one second.
            DOTween.To(() => initPos, (v) => itemTrans.anchoredPosition = v, anchoredPos, 1f).SetEase(Ease.OutExpo);
            AudioHelper.PlayUIClip("Achievement");
            // Stars start after 0.6 s, while the one-second slide-in is still easing out.
            yield return Yielders.GetWaitForSeconds(0.6f);
            yield return StartCoroutine(PlayStarAnim(info.toStar));
            yield return Yielders.GetWaitForSeconds(.5f);
            // The 0.5 s slide-out is covered by the 0.8 s wait below before the next entry resets
            // the position.
            DOTween.To(() => itemTrans.anchoredPosition, (v) => itemTrans.anchoredPosition = v, initPos, 0.5f).SetEase(Ease.OutExpo);
            yield return Yielders.GetWaitForSeconds(.8f);
        }
        Hide();
    }

    IEnumerator PlayStarAnim(int starCnt)
    {
        // The entry at index i is the pause before star i plays.
        float[] delayTimeArr = new float[] { 0.2f, 0.2f, 0.1f, 0.1f, 0 };
        int animIdx = 0;

        //保证每个animation开始时都是关闭状态，避免出现显示错误
        foreach (var anim in this.animations)
        {
            anim.gameObject.SetActive(false);
        }

        bool allFinished = false;

        // Trace for starCnt = 3: stars 0 and 1 play after 0.2 s each, index 2 sets allFinished,
        // and star 2 plays after 0.1 s before the loop breaks. With starCnt = 0, the first pass
        // waits 0.3 s and breaks with no star shown.
        foreach (var item in animations)
        {
            if (animIdx >= starCnt - 1)
            {
                allFinished = true;
            }
            if (animIdx >= starCnt)
            {
                yield return Yielders.GetWaitForSeconds(0.3f);
                break;
            }
            else
            {
                yield return  Yielders.GetWaitForSeconds(delayTimeArr[animIdx]);
            }
            animIdx++;
            StartCoroutine(YieldTime(0.2f));

            item.gameObject.SetActive(true);
            item.Play();
            if (allFinished)
                break;
        }

        if (!allFinished)
        {
            yield return Yielders.GetWaitForSeconds(1.2f - (Time.realtimeSinceStartup - Time.realtimeSinceStartup));
        }

    }

    /// <summary>
    /// Waits by real time, so the wait ignores Time.timeScale.
    /// </summary>
    IEnumerator YieldTime(float needTime)
    {
        float initTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup-initTime<needTime)
        {
            yield return null;
        }
    }

}

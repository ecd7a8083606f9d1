/*
 * Base for chat message views that hold a bindable IsMe flag and play scale and fade tweens driven
 * by animation config. Awake loads the config and caches the RectTransform. Play needs both, and
 * does nothing if either is null or if chat item animation is disabled. Each tween is built once
 * with auto-kill off and then reused, being restarted, completed or reversed on later calls.
 * Forward plays scale-in and fade-in; backward plays scale-out, which deactivates the object and
 * calls the stored callback, and reverses the fade.
 */
using System;
using DG.Tweening;
using UIBinding;
using UnityEngine;
using XLua;

public abstract class ChatMsgItem : MonoBehaviourContext {

    private IAnimationCfgData _animationCfgData;

    public bool Visible
    {
        set
        {
            // Acts only when the state actually changes. Before hiding, the item is moved 5000
            // units left of its parent's origin.
            if (gameObject.activeInHierarchy != value)
            {
                if (!value)
                {
                    gameObject.transform.localPosition = Vector3.left *5000;
                }
                gameObject.SetActive(value);
            }
        }
    }

    public CanvasGroup CanvasGroup;

    protected RectTransform RectTransform;

    private readonly BoolProperty _privateIsMeProperty = new BoolProperty();

    public BoolProperty IsMeProperty
    {
        get { return _privateIsMeProperty; }
    }

    public bool IsMe
    {
        get { return IsMeProperty.GetValue(); }
        set { IsMeProperty.SetValue(value); }
    }
    protected string MsgId;

    public void Awake()
    {
        // Play returns early while either of these is null, so calls made before Awake have no
        // effect.
        _animationCfgData = CfgDataCollection.GetAnimationCfgData(true);
        RectTransform = (RectTransform) transform;
    }

    private Tween _scaleInTween;
    private Tween _scaleOutTween;
    private Tween _fadeTween;
    private System.Action _scaleOutCb;

    public void Play( bool forward = true, System.Action cb = null )
    {
        if (_animationCfgData == null)
        {
            return;
        }

        if (RectTransform == null)
        {
            return;
        }

        if (!_animationCfgData.ChatItemAnimationEnable)
        {
            return;
        }

        if (forward)
        {
            // Pausing keeps the scale-out tween for reuse, and its OnComplete, which would
            // deactivate the object and run the callback, does not fire.
            if (_scaleOutTween != null && _scaleOutTween.IsPlaying())
            {
                _scaleOutTween.Pause();
            }
            if (_scaleInTween != null)
            {
                // A scale-in that is still running jumps to its end at scale 1; a finished one
                // replays from scale 0.
                if (_scaleInTween.IsPlaying())
                {
                    _scaleInTween.Complete();
                }
                else
                {
                    _scaleInTween.Restart();
                }
            }
            else
            {
                // Scale runs from 0 to 1 over ChatItemScaleDuration. OnStart activates the object,
                // so a hidden item reappears when the tween begins.
                _scaleInTween = DOTween
                    .To(() => 0f, x => transform.localScale = Vector3Extension.one * x, 1f, _animationCfgData.ChatItemScaleDuration)
                    .OnStart(() =>
                    {
                        this.gameObject.SetActive(true);
                    })
                    .SetEase(_animationCfgData.ChatItemScaleCurve)
                    .SetAutoKill(false);
            }

            if (CanvasGroup != null)
            {
                if (_fadeTween != null)
                {
                    if (_fadeTween.IsPlaying())
                    {
                        _fadeTween.Complete();
                    }
                    else
                    {
                        _fadeTween.Restart();
                    }
                }
                else
                {
                    // The fade runs alpha from 0 to 1 with the same duration and curve as the
                    // scale, so both finish together.
                    _fadeTween = DOTween
                        .To(() => 0f, x => CanvasGroup.alpha = x, 1f, _animationCfgData.ChatItemScaleDuration)
                        .SetEase(_animationCfgData.ChatItemScaleCurve)
                        .SetAutoKill(false);
                }
            }
        }
        else
        {
            // The callback is stored even when it is null, so a backward call without a callback
            // drops one passed earlier.
            _scaleOutCb = cb;
            if (_scaleOutTween != null)
            {
                if (_scaleOutTween.IsPlaying())
                {
                    _scaleOutTween.Complete();
                }
                else
                {
                    _scaleOutTween.Restart();
                }
            }
            else
            {
                // The callback is read from a field on completion, so the cb passed on the
                // latest call is the one invoked.
                _scaleOutTween = DOTween
                    .To(() => 1f, x => transform.localScale = Vector3.one * x, 0f, _animationCfgData.ChatItemScaleDuration)
                    .SetEase(_animationCfgData.ChatItemScaleCurve)
                    .OnComplete(() =>
                    {
                        this.gameObject.SetActive(false);
                        if (_scaleOutCb != null)
                        {
                            _scaleOutCb();
                        }
                    })
                    .SetAutoKill(false);
            }

            // The backward path never creates the fade. If the fade exists, a running one is first
            // completed to alpha 1 and then reversed toward 0.
            if (_fadeTween != null)
            {
                if (_fadeTween.IsPlaying())
                {
                    _fadeTween.Complete();
                }
                _fadeTween.PlayBackwards();
            }
        }
    }
}

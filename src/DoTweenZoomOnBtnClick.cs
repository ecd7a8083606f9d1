/*
 * Animates the scale of Target, or of its own transform, between a pressed and a released size.
 * CustomButton drives it, calling ZoomOut on press and ZoomIn on release. Awake records the
 * starting scale, reads both target scales, durations and curves from the animation config, and
 * makes the target sizes relative to that starting scale. Each direction owns one tween that is
 * created on first use and reused afterwards, and starting one direction pauses the other.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

[RequireComponent(typeof(CustomButton))]
public class DoTweenZoomOnBtnClick : MonoBehaviour {
    #region extra param

    private Button   _btn;
    private Tween    _inTween;
    private Tween    _outTween;

    [FormerlySerializedAs("target")]
    public Transform Target;
    #endregion

    #region param
    Vector3        _originScale;

    Vector3        _outScale;
    float          _outDuration;
    AnimationCurve _outEase;
    #endregion

    #region param2
    Vector3        _inScale;
    float          _inDuration;
    AnimationCurve _inEase;
    #endregion

    #region unity method

    #region initialization
    void Awake() {
        if (Target == null) {
            Target = this.transform;
        }

        // _btn only serves as a presence check in ZoomIn and ZoomOut.
        _btn = this.GetComponent<CustomButton>();
        _originScale = Target.localScale;
        UpdateParam();
    }

    private void UpdateParam() {
        _outScale = CfgDataCollection.GetAnimationCfgData().ButtonOutScale;
        _outDuration = CfgDataCollection.GetAnimationCfgData().ButtonOutDuration;
        _outEase = CfgDataCollection.GetAnimationCfgData().ButtonOutCurve;
        _inScale = CfgDataCollection.GetAnimationCfgData().ButtonInScale;
        _inDuration = CfgDataCollection.GetAnimationCfgData().ButtonInDuration;
        _inEase = CfgDataCollection.GetAnimationCfgData().ButtonInCurve;

        // Config scales are factors applied per axis: an original scale of (2, 2, 1) and an out
        // scale of (0.9, 0.9, 1) give (1.8, 1.8, 1).
        _outScale = Vector3.Scale(_originScale, _outScale);
        _inScale = Vector3.Scale(_originScale, _inScale);
    }


    #endregion

    #endregion

    #region 事件处理

    public void ZoomIn() {
        if (_btn != null && Target != null) {
            if (_outTween != null && _outTween.IsPlaying())
                _outTween.Pause();

            if (_inTween != null) {
                // A second release while this tween still runs jumps it straight to its final
                // scale instead of starting it over.
                if (_inTween.IsPlaying())
                    _inTween.Complete();
                else
                    _inTween.Restart();
            }
            else {
                _inTween = DOTween.To(() => Target.localScale, UpdateLocalScale, _inScale, _inDuration)
                                  .SetEase(_inEase)
                                  .SetAutoKill(Application.isEditor)
                                  .OnKill(() => { _inTween = null; });
            }
        }
    }

    public void ZoomOut() {
        if (_btn != null && Target != null) {
            if (_inTween != null && _inTween.IsPlaying())
                _inTween.Pause();

            if (_outTween != null) {
                if (_outTween.IsPlaying())
                    _outTween.Complete(); // 立马结束的 bounce
                else
                    _outTween.Restart();
            }
            else {
                _outTween = DOTween.To(() => Target.localScale, UpdateLocalScale, _outScale, _outDuration)
                                   .SetEase(_outEase)
                                   .SetAutoKill(Application.isEditor)
                                   .OnKill(() => { _outTween = null; });
            }
        }
    }

    #endregion

    #region 逻辑辅助

    void UpdateLocalScale(Vector3 scale) {
        Target.localScale = scale;
    }
    #endregion
}

/*
 * Exposes animation tuning values read from a config asset loaded under the name
 * "AnimationParams". These cover component change, invincibility, button in/out, chat item scaling
 * and page alpha/scale tweens. LoadConfig must run before any property is read. Every getter
 * forwards straight to the loaded asset with no caching or null guard, so an early read
 * dereferences the null field and throws NullReferenceException.
 */
using UnityEngine;

public class AnimationCfgData : IAnimationCfgData
{
    /// <summary>
    /// Stays null until LoadConfig assigns it; every property below reads through it, so this is
    /// the only state the class holds.
    /// </summary>
    private AnimationParams _params = null;

    public AnimationCfgData()
    {
    }


    /// <summary>
    /// Calling this again replaces the held asset with whatever the loader returns for the same
    /// name; nothing else is reset or cached.
    /// </summary>
    public void LoadConfig()
    {
        _params = Loader.ScriptableConfigLoader<AnimationParams>("AnimationParams");
    }

    public float ComponentChangeTo
    {
        get
        {
            return _params.ComponentChangeTo;
        }
    }

    public AnimationCurve ComponentChangeCurve
    {
        get
        {
            return _params.ComponentChangeCurve;
        }
    }

    public float ComponentChangeDuration
    {
        get
        {
            return _params.ComponentChangeDuration;
        }
    }

    public float InvincibleTo
    {
        get
        {
            return _params.InvincibleTo;
        }
    }

    public AnimationCurve InvincibleCurve
    {
        get
        {
            return _params.InvincibleCurve;
        }
    }

    public Vector3 ButtonOutScale
    {
        get
        {
            return _params.ButtonOutScale;
        }
    }

    public float ButtonOutDuration
    {
        get
        {
            return _params.ButtonOutDuration;
        }
    }

    public AnimationCurve ButtonOutCurve
    {
        get
        {
            return _params.ButtonOutCurve;
        }
    }

    public Vector3 ButtonInScale
    {
        get
        {
            return _params.ButtonInScale;
        }
    }

    public float ButtonInDuration
    {
        get
        {
            return _params.ButtonInDuration;
        }
    }

    public AnimationCurve ButtonInCurve
    {
        get
        {
            return _params.ButtonInCurve;
        }
    }

    public float ChatItemScaleDuration
    {
        get
        {
            return _params.ChatItemScaleDuration;
        }
    }

    public AnimationCurve ChatItemScaleCurve
    {
        get
        {
            return _params.ChatItemScaleCurve;
        }
    }

    /// <summary>
    /// This is a plain forward like the rest; nothing here links it to ChatItemScaleDuration or
    /// ChatItemScaleCurve, which are returned unchanged whatever this flag says.
    /// </summary>
    public bool ChatItemAnimationEnable
    {
        get
        {
            return _params.ChatItemAnimationEnable;
        }
    }

    /// <summary>
    /// The page tween values come as alpha and scale delay/duration/ease sets spread across this
    /// block, each a separate forward with no relation enforced between them.
    /// </summary>
    public AnimationCurve PageAlphaTweenEase
    {
        get
        {
            return _params.PageAlphaTweenEase;
        }
    }

    public float PageScaleTweenDelay
    {
        get
        {
            return _params.PageScaleTweenDelay;
        }
    }

    public float PageScaleTweenDuration
    {
        get
        {
            return _params.PageScaleTweenDuration;
        }
    }

    public AnimationCurve PageScaleTweenEase
    {
        get
        {
            return _params.PageScaleTweenEase;
        }
    }

    public float PageAlphaTweenDelay
    {
        get
        {
            return _params.PageAlphaTweenDelay;
        }
    }

    public float PageAlphaTweenDuration
    {
        get
        {
            return _params.PageAlphaTweenDuration;
        }
    }
}

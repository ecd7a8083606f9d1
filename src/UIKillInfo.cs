/*
 * Fills one kill-feed entry with the killer's and the deceased's name, tank and level, colored by
 * team, plus their avatars. It then slides the entry into place and tweens its alpha with
 * AlphaCurve. When the alpha tween ends, the entry deactivates itself and hands itself back to the
 * manager passed to SetInfo for reuse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

public class UIKillInfo : MonoBehaviour
{
    public Text KillerInfo;
    public Image KillerAvatar;

    UIKillInfoMgr _mgr;
    public Text DeceasedInfo;
    public Image DeceasedAvatar;
    /// <summary>
    ///     名字的字的大小
    /// </summary>
    private const int NameFontsize = 35;
    private const int TankNameFontSize = 25;

    [Header("AlphaTime指的是渐入渐出的全程的时间")]
    public float AlphaTime = 3.6f;
    public float MoveTime = 1f;
    public float MoveDistance = 170;
    public AnimationCurve MoveCurve = new AnimationCurve();
    public AnimationCurve AlphaCurve = new AnimationCurve();
    public CanvasGroup CanvasGroup;
    /// <summary>
    ///     设置要显示的击杀信息
    /// </summary>
    /// <param name="killer">击杀者</param>
    /// <param name="deceased">死亡者</param>
    /// <param name="mgr">UIKillInfoMgr子物体 Predab的脚本</param>
    public void SetInfo(PhotonTank killer, PhotonTank deceased, UIKillInfoMgr mgr)
    {
        _mgr = mgr;
        gameObject.SetActive(true);
        // The nickname ({0}) is drawn at size 35. The tank name ({1}) and the localized level text
        // ({4}) share the second line at size 25.
        KillerInfo.text = string.Format("<size={2}>{0}</size>\n<size={3}>{1}({4})</size>",
            killer.NickName, LocalizeUtils.GetTankName(killer.TankId), NameFontsize, TankNameFontSize,LanguageManager.GetValue("LevelLock",(object)killer.Level));
        KillerInfo.color = GameRoomMgr.IsPlayerTeamate(killer.Camp) ? UIDataUtils.GetFriendlyColor(1) : UIDataUtils.GetEnemyColor(1);
        KillerAvatar.sprite = Loader.RuntimeSpriteLoader(UIDataUtils.GetAvatarIcon(killer.Avatar));

        DeceasedInfo.text = string.Format("<size={2}>{0}</size>\n<size={3}>{1}({4})</size>",
            deceased.NickName, LocalizeUtils.GetTankName(deceased.TankId), NameFontsize, TankNameFontSize, LanguageManager.GetValue("LevelLock", (object)deceased.Level));
        // The deceased keeps the team hue but is darkened by an overlay with grey 0.2. For
        // example, a channel of 0.8 overlays to 0.68, then averages with 0.8 to give 0.74.
        DeceasedInfo.color = GameRoomMgr.IsPlayerTeamate(deceased.Camp) ? Blend(UIDataUtils.GetFriendlyColor(1), new Color(0.2f, 0.2f, 0.2f)) : Blend(UIDataUtils.GetEnemyColor(1), new Color(0.2f, 0.2f, 0.2f));
        DeceasedAvatar.sprite = Loader.RuntimeSpriteLoader(UIDataUtils.GetAvatarIcon(deceased.Avatar));

        // Because From(true) is relative, the entry starts MoveDistance below its current local y
        // and rises back to it over MoveTime.
        transform.DOLocalMoveY(-MoveDistance, MoveTime).From(true).SetEase(MoveCurve);
        CanvasGroup.DOFade(1, AlphaTime).SetEase(AlphaCurve).OnComplete(() =>
        {
            gameObject.SetActive(false);
            // _mgr is only set by SetInfo, so the entry must not finish a tween before SetInfo has
            // run.
            _mgr.Recycling(this);
        });
    }
    public void SetSibling(int index)
    {
        transform.SetSiblingIndex(index);
    }
    /// <summary>
    /// 图层混合颜色
    /// </summary>
    /// <param name="color1">底层颜色</param>
    /// <param name="color2">需要混合的颜色</param>
    private Color Blend(Color color1,Color color2)
    {
        Color result = new Color();
        result.r = OverlayBlendMode(color1.r, color2.r);
        result.g = OverlayBlendMode(color1.g, color2.g);
        result.b = OverlayBlendMode(color1.b, color2.b);
        result = Color.Lerp(result, color1, 0.5f);
        return result;
    }
    //叠加
    //这里 basePixel为底层颜色 blendPixel为需要叠加的颜色
    private float OverlayBlendMode(float basePixel, float blendPixel)
    {
        if (basePixel < 0.5f)
        {
            return 2f * basePixel * blendPixel;
        }
        // Base values of 0.5 or more take the screen branch, which lightens instead of
        // multiplying.
        return 1f - 2f * (1f - basePixel) * (1f - blendPixel);
    }
}

/*
 * A Button that reacts to hover. On pointer enter it scales up to 1.2 over 0.2 seconds, selects
 * itself and tells the parent Main_EventsPage the icon is active. On exit it pauses the tween,
 * snaps back to scale one and tells the page it is inactive. Enter and exit are also passed to the
 * base pointer down and up handlers, so the pressed state follows hover.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StationButton : Button
{
    Main_EventsPage eventPage;
    Tween downTween;

    protected override void Awake()
    {
        base.Awake();
        eventPage = GetComponentInParent<Main_EventsPage>();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!interactable)
            return;

        // An existing tween is reused: if still playing it jumps to its end, otherwise it restarts
        // from the beginning.
        if (downTween != null)
        {
            if (downTween.IsPlaying())
                downTween.Complete();
            else
                downTween.Restart(true);
        }
        else
        {
            // The tween is auto-killed only in the editor. OnKill clears the field so the next
            // enter builds a new one.
            downTween = transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetAutoKill(Application.isEditor)
                .OnKill(() => { downTween = null; });
        }

        EventSystem.current.SetSelectedGameObject(this.gameObject);

        if (eventPage != null)
        {
            eventPage.OnTapStageIcon(transform, true);
        }
        base.OnPointerDown(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!interactable)
            return;
        if (downTween != null && downTween.IsPlaying())
        {
            downTween.Pause();
        }

        transform.localScale = Vector3.one;

        if (eventPage != null)
        {
            eventPage.OnTapStageIcon(transform, false);
        }
        base.OnPointerUp(eventData);
    }

}

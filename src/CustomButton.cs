/*
 * Extends the UI Button so that a press shrinks it through an attached DoTweenZoomOnBtnClick, a
 * release restores it, and every click plays a sound picked by m_sound. The zoom component is
 * looked up once in Awake, and the click listener is tied to enable and disable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomButton : Button {
    private DoTweenZoomOnBtnClick tween;

    [SerializeField]
    public CustomButtonClickSound m_sound;

    protected override void Awake() {
        base.Awake();
        tween = gameObject.GetComponent<DoTweenZoomOnBtnClick>();
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Paired with the removal in OnDisable, so re-enabling never stacks a second listener and
        // one click plays one sound.
        onClick.AddListener(OnClickEvent);
    }


    protected override void OnDisable() {
        base.OnDisable();
        onClick.RemoveListener(OnClickEvent);
    }

    public override void OnPointerDown(PointerEventData eventData) {
        if (!interactable) {
            return;
        }

        if (tween != null) {
            tween.ZoomOut();
        }

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);

        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (!interactable) {
            return;
        }

        if (tween != null) {
            tween.ZoomIn();
        }
        base.OnPointerUp(eventData);
    }

    void OnClickEvent() {
        PlaySound();
    }

    protected virtual void PlaySound() {
        if (interactable) {
            // Only None and VersusBtn play anything; any other value stays silent.
            if (m_sound == CustomButtonClickSound.None) {
                AudioHelper.PlayButtonClickClip();
            }
            else if (m_sound == CustomButtonClickSound.VersusBtn) {
                AudioHelper.PlayUIClip("BtnVersus");
            }
        }

    }
}

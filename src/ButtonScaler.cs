/*
 * Enlarges a UI element while the pointer is pressed on it and restores its starting scale on
 * release or when the pointer leaves. Each press also plays the button sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScaler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private Vector3 originalScale;
    public Vector3 scale = new Vector3(1.2f, 1.2f, 1.2f);

    void Awake () {
        // Captured once, so every press scales from the starting size instead of compounding.
        originalScale = transform.localScale;

        var button = GetComponent<Button>();
        // Turns off the Button's own transition so it does not compete with this scaling.
        if (button != null)
            button.transition = Selectable.Transition.None;
    }

    public void OnPointerDown (PointerEventData data) {
        var newScale = originalScale;
        newScale.Scale(scale);
        transform.localScale = newScale;
        GameManager.instance.ButtonSound();
    }

    public void OnPointerUp (PointerEventData data) {
        transform.localScale = originalScale;
    }

    public void OnPointerExit (PointerEventData data) {
        transform.localScale = originalScale;
    }

}

/*
 * Lets a 2900-wide panel slide horizontally by dragging, clamped to ±bound; a 1920-pixel screen
 * gives bound 490, with the panel starting at +490.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragUI : MonoBehaviour, IDragHandler {
    private int bound;

    void Start() {
        int w = 2900;
        bound = Mathf.Max((w - Screen.width) / 2, 0);
        (transform as RectTransform).sizeDelta = new Vector2(w, 1080f);
        transform.localPosition = new Vector3(bound, 0f, 0f);
    }

    public void OnDrag(PointerEventData eventData) {
        transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x + eventData.delta.x, -bound, bound), 0f, 0f);
    }
}

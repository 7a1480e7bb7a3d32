/*
 * Base for UI components. Awake caches the UI and localization managers and this object's
 * RectTransform, and a helper converts the mouse position into a world point on the UI canvas.
 */
using UnityEngine;

public abstract class UIElement : MonoBehaviour
{
    protected LocalizationManager localizationManager;

    protected UIManager uiManager;

    [System.NonSerialized] public RectTransform RectTransform;

    protected virtual void Awake()
    {
        uiManager = Manager.Get<UIManager>();

        // The cast throws if this object lacks a RectTransform, so subclasses must sit on UI
        // objects.
        RectTransform = (RectTransform)transform;

        localizationManager = Manager.Get<LocalizationManager>();
    }

    /// <summary>
    /// The mouse point becomes a canvas-local point using the canvas's camera, and the canvas
    /// transform then turns it back into a world position.
    /// </summary>
    protected Vector3 GetUISpaceMousePosition()
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiManager.Canvas.transform as RectTransform, Input.mousePosition, uiManager.Canvas.worldCamera, out Vector2 position);

        return uiManager.Canvas.transform.TransformPoint(position);
    }
}

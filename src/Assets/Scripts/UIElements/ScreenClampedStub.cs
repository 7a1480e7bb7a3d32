/*
 * Keeps a UI element inside its canvas, with optional per-edge margins given as fractions of the
 * free space on that side. Subclasses call ClampToScreenEdge after placing the element. It builds
 * an allowed anchoredPosition range from the canvas size and the element's scaled size and pivot,
 * then clamps to that range.
 */
using System;
using UnityEngine;

public class ScreenClampedStub : Stub
{
    [Serializable]
    private struct ScreenEdgeClampSettings
    {
        public bool enableClamping;

        [Range(0f, 1f)]
        public float normalizedMarginTop;

        [Range(0f, 1f)]
        public float normalizedMarginRight;

        [Range(0f, 1f)]
        public float normalizedMarginBottom;

        [Range(0f, 1f)]
        public float normalizedMarginLeft;
    }

    [SerializeField]
    private ScreenEdgeClampSettings screenEdgeClampSettings;

    private bool clampingActive;

    protected void ClampToScreenEdge()
    {
        RectTransform canvasRectTransform = uiManager.CanvasRectTransform;
        float scaledWidth = base.RectTransform.sizeDelta.x * base.RectTransform.localScale.x;
        float scaledHeight = base.RectTransform.sizeDelta.y * base.RectTransform.localScale.y;
        // Converts a centre-based range into a pivot-based one: pivot 0 shifts the range by -half
        // the width, pivot 1 by +half. The range is centred on zero, which matches anchors at the
        // canvas centre.
        float pivotOffsetX = Mathf.LerpUnclamped(-0.5f, 0.5f, base.RectTransform.pivot.x) * scaledWidth;
        float pivotOffsetY = Mathf.LerpUnclamped(-0.5f, 0.5f, base.RectTransform.pivot.y) * scaledHeight;
        // Example: on a canvas 1920 wide, with an element 200 wide, pivot 0.5 and left margin 0.1,
        // minX = 1720 * -0.5 * 0.9 = -774.
        float minX = pivotOffsetX + (canvasRectTransform.sizeDelta.x - scaledWidth) * -0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginLeft);
        float maxX = pivotOffsetX + (canvasRectTransform.sizeDelta.x - scaledWidth) * 0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginRight);
        float minY = pivotOffsetY + (canvasRectTransform.sizeDelta.y - scaledHeight) * -0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginBottom);
        float maxY = pivotOffsetY + (canvasRectTransform.sizeDelta.y - scaledHeight) * 0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginTop);
        bool isWithinBounds = base.RectTransform.anchoredPosition.x >= minX && base.RectTransform.anchoredPosition.x <= maxX && base.RectTransform.anchoredPosition.y >= minY && base.RectTransform.anchoredPosition.y <= maxY;
        // Records whether the element had to be pushed back into bounds on this call.
        clampingActive = !isWithinBounds;
        Vector3 anchoredPosition = base.RectTransform.anchoredPosition;
        if (clampingActive)
        {
            anchoredPosition.x = Mathf.Clamp(base.RectTransform.anchoredPosition.x, minX, maxX);
            anchoredPosition.y = Mathf.Clamp(base.RectTransform.anchoredPosition.y, minY, maxY);
        }
        // The position is written back even when it is unchanged.
        base.RectTransform.anchoredPosition = anchoredPosition;
    }
}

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
        float num = base.RectTransform.sizeDelta.x * base.RectTransform.localScale.x;
        float num2 = base.RectTransform.sizeDelta.y * base.RectTransform.localScale.y;
        float num3 = Mathf.LerpUnclamped(-0.5f, 0.5f, base.RectTransform.pivot.x) * num;
        float num4 = Mathf.LerpUnclamped(-0.5f, 0.5f, base.RectTransform.pivot.y) * num2;
        float num5 = num3 + (canvasRectTransform.sizeDelta.x - num) * -0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginLeft);
        float num6 = num3 + (canvasRectTransform.sizeDelta.x - num) * 0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginRight);
        float num7 = num4 + (canvasRectTransform.sizeDelta.y - num2) * -0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginBottom);
        float num8 = num4 + (canvasRectTransform.sizeDelta.y - num2) * 0.5f * Mathf.Clamp01(1f - screenEdgeClampSettings.normalizedMarginTop);
        bool flag = base.RectTransform.anchoredPosition.x >= num5 && base.RectTransform.anchoredPosition.x <= num6 && base.RectTransform.anchoredPosition.y >= num7 && base.RectTransform.anchoredPosition.y <= num8;
        clampingActive = !flag;
        Vector3 anchoredPosition = base.RectTransform.anchoredPosition;
        if (clampingActive)
        {
            anchoredPosition.x = Mathf.Clamp(base.RectTransform.anchoredPosition.x, num5, num6);
            anchoredPosition.y = Mathf.Clamp(base.RectTransform.anchoredPosition.y, num7, num8);
        }
        base.RectTransform.anchoredPosition = anchoredPosition;
    }
}

// Stand-in for DOTweenModuleUI (DOTween's UI module, a global class): tweens of CanvasGroup, Graphic and RectTransform.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class DOTweenModuleUI
{
    /// <summary>
    /// These return a plain Tweener, where DOTween's UI module returns a TweenerCore.
    /// </summary>
    public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
        ShortcutExtensions.Float(target, duration, () => target.alpha, a => target.alpha = a, endValue, false);

    public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
        ShortcutExtensions.Fade(target, duration, () => target.color, c => target.color = c, endValue);

    public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
        ShortcutExtensions.ColorTo(target, duration, () => target.color, c => target.color = c, endValue);

    public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
        ShortcutExtensions.Vector(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue, snapping);
}

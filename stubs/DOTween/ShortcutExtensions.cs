// Stand-in for DG.Tweening.ShortcutExtensions and the Audio, Sprite and Physics2D modules (DOTween): tweens of Unity components.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The fixed seed 0 makes shake directions repeat identically on every run in this stub,
        /// unlike DOTween, whose shakes vary from run to run.
        /// </summary>
        private static readonly System.Random random = new System.Random(0);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, duration, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, duration, () => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, duration, () => target.localPosition.y, y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(new Tweener(), target, duration, () =>
            {
                if (mode == RotateMode.Fast)
                {
                    Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
                    return p => target.rotation = Quaternion.Lerp(from, to, p);
                }
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Vector3 local = target.localRotation.eulerAngles;
                    return p => target.localRotation = Quaternion.Euler(local + endValue * p);
                }
                // RotateMode.WorldAxisAdd also ends up here and turns to endValue as absolute
                // Euler angles in this stub, unlike DOTween, which adds endValue to the current
                // rotation around world axes.
                Vector3 start = target.rotation.eulerAngles;
                return p => target.rotation = Quaternion.Euler(start + (endValue - start) * p);
            });

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            DOTween.Make(new Tweener(), target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p =>
                {
                    float wave = Mathf.Sin(p * Mathf.PI * (vibrato + 1)) * (1f - p);
                    target.localScale = start + punch * (wave < 0f ? wave * elasticity : wave);
                };
            });

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int steps = Math.Max(1, (int)Math.Round(vibrato * duration));
            return DOTween.Make(new Tweener(), target, duration, () =>
            {
                Vector3 start = target.position, offset = Vector3.zero;
                int step = -1;
                double angle = random.NextDouble() * 360.0;
                return p =>
                {
                    int now = Math.Min((int)(p * steps), steps - 1);
                    if (now != step)
                    {
                        step = now;
                        angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
                        offset = new Vector3((float)Math.Cos(angle * Math.PI / 180.0), (float)Math.Sin(angle * Math.PI / 180.0), 0f) * strength;
                    }
                    target.position = p >= 1f ? start : Snap(start + offset * (fadeOut ? 1f - p : 1f), snapping);
                };
            }).SetEase(Ease.Linear);
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Sequence s = DOTween.Sequence();
            s.target = target;
            return s.Append(DOTween.Make(new Tweener(), target, duration, () =>
            {
                Vector3 start = target.position;
                return p =>
                {
                    float f = p * Math.Max(0, numJumps) % 1f;
                    target.position = Snap(start + (endValue - start) * p + Vector3.up * (jumpPower * 4f * f * (1f - f)), snapping);
                };
            }).SetEase(Ease.Linear));
        }

        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Float(target, duration, () => target.volume, v => target.volume = v, endValue, false);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Fade(target, duration, () => target.color, c => target.color = c, endValue);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            ColorTo(target, duration, () => target.color, c => target.color = c, endValue);

        private static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        internal static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping) =>
            DOTween.Make(new Tweener(), target, duration, () => { Vector3 start = getter(); return p => setter(Snap(start + (endValue - start) * p, snapping)); });

        internal static Tweener Float(UnityEngine.Object target, float duration, Func<float> getter, Action<float> setter, float endValue, bool snapping) =>
            DOTween.Make(new Tweener(), target, duration, () =>
            {
                float start = getter();
                return p => { float v = start + (endValue - start) * p; setter(snapping ? Mathf.Round(v) : v); };
            });

        internal static Tweener Fade(UnityEngine.Object target, float duration, Func<Color> getter, Action<Color> setter, float endValue) =>
            DOTween.Make(new Tweener(), target, duration, () =>
            {
                float start = getter().a;
                return p => { Color c = getter(); c.a = start + (endValue - start) * p; setter(c); };
            });

        internal static Tweener ColorTo(UnityEngine.Object target, float duration, Func<Color> getter, Action<Color> setter, Color endValue) =>
            DOTween.Make(new Tweener(), target, duration, () => { Color start = getter(); return p => setter(Color.Lerp(start, endValue, p)); });
    }
}

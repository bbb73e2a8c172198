// Stand-in for DOTween: the shortcut extensions and tween settings the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            Vector(t, () => t.localScale, v => t.localScale = v, end, duration);

        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            Float(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), end, duration);

        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), end, duration);

        /// <summary>
        /// Snapping is ignored in this stub, and in DOTween's DOLocalMoveY too; DOTween rounds the
        /// moved value to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            Vector(t, () => t.position, v => t.position = v, end, duration);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration) =>
            Vector(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration, true);

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) =>
            Vector(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration, true);

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            Float(g, () => g.alpha, a => g.alpha = a, end, duration);

        public static Tweener DOFade(this Image i, float end, float duration) =>
            Float(i, () => i.color.a, a => i.color = new Color(i.color.r, i.color.g, i.color.b, a), end, duration);

        public static Tweener DOColor(this Image i, Color end, float duration) =>
            Colour(i, () => i.color, c => i.color = c, end, duration);

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) =>
            Colour(r, () => r.color, c => r.color = c, end, duration);

        static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration) =>
            new Tweener(target, () => new V4(get(), 0, 0, 0), v => set(v.X), new V4(end, 0, 0, 0), duration);

        static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool angles = false) =>
            new Tweener(target, () => { var v = get(); return new V4(v.x, v.y, v.z, 0); },
                        v => set(new Vector3(v.X, v.Y, v.Z)), new V4(end.x, end.y, end.z, 0), duration, angles);

        static Tweener Colour(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            new Tweener(target, () => { var c = get(); return new V4(c.r, c.g, c.b, c.a); },
                        v => set(new Color(v.X, v.Y, v.Z, v.W)), new V4(end.r, end.g, end.b, end.a), duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.yoyo = loopType == LoopType.Yoyo;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, Action action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener SetRelative(this Tweener t, bool relative = true)
        {
            t.relative = relative;
            return t;
        }

        public static Tweener From(this Tweener t)
        {
            t.Flip();
            return t;
        }

        // Tweens play as soon as they are made.
        public static T Play<T>(this T t) where T : Tween => t;

        public static void Kill(this Tween t)
        {
            t.killed = true;
            DOTween.Remove(t);
        }
    }
}

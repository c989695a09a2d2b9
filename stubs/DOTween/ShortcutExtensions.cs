// Stand-in for the DOTween plugin: the DO... shortcuts the game calls on its transforms, texts and
// images. Each makes a tween whose target is the component it is called on.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = Lerp(from, endValue, p, snapping);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return p =>
                {
                    Vector3 v = target.position;
                    v.x = Lerp(from, endValue, p, snapping);
                    target.position = v;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = Lerp(from, endValue, p, snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.x = Lerp(from, endValue, p, snapping);
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.y = Lerp(from, endValue, p, snapping);
                    target.localPosition = v;
                };
            });
        }

        // Each Euler angle turns the shorter way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.rotation.eulerAngles;
                Vector3 to = new Vector3(from.x + Turn(from.x, endValue.x), from.y + Turn(from.y, endValue.y), from.z + Turn(from.z, endValue.z));
                return p => target.rotation = Quaternion.Euler(p >= 1f ? endValue : Lerp(from, to, p, false));
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), p, false);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.x = Lerp(from, endValue, p, snapping);
                    target.anchoredPosition = v;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.y = Lerp(from, endValue, p, snapping);
                    target.anchoredPosition = v;
                };
            });
        }

        // The text is set when the tween ends; the scrambled letters on the way are not shown.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
        {
            return new Tweener(target, duration, () => p =>
            {
                if (p >= 1f) target.text = endValue;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return p => target.fillAmount = Lerp(from, endValue, p, false);
            });
        }

        // Pauses the target's running tweens and returns how many it paused.
        public static int DOPause(this Component target)
        {
            return TweenRunner.Pause(target);
        }

        // Drops the target's tweens without completing them and returns how many it dropped.
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes a complete flag that first jumps each tween to its end;
            // this stub has no such option, so killed tweens stay where they stopped.
            return TweenRunner.Kill(target);
        }

        static float Lerp(float from, float to, float p, bool snapping)
        {
            float v = p >= 1f ? to : from + (to - from) * p;
            return snapping ? (float)Math.Round(v) : v;
        }

        static Vector3 Lerp(Vector3 from, Vector3 to, float p, bool snapping)
        {
            return new Vector3(Lerp(from.x, to.x, p, snapping), Lerp(from.y, to.y, p, snapping), Lerp(from.z, to.z, p, snapping));
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}

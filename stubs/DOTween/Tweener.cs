// Stand-in for the DOTween plugin: a tween and the settings the game chains onto it. The value moves
// linearly from the one read when the tween starts (after its delay) to the end value; eases are
// accepted but not reproduced.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        InOutCirc
    }

    public enum ScrambleMode
    {
        None,
        All
    }

    public class Tweener
    {
        internal readonly UnityEngine.Object target;
        internal bool isIndependentUpdate;
        internal bool paused;
        readonly float duration;
        // Called when the tween starts: reads the start value and returns what sets the value at a
        // progress from 0 to 1.
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay;
        float elapsed;
        bool started;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            this.isIndependentUpdate = isIndependentUpdate;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Returns true once the end value is set.
        internal bool Advance(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return false;
                started = true;
                apply = begin();
                dt = -delay;
            }
            elapsed += dt;
            if (elapsed < duration)
            {
                apply(elapsed / duration);
                return false;
            }
            apply(1f);
            return true;
        }

        internal void Complete()
        {
            if (onComplete != null) onComplete();
        }
    }
}

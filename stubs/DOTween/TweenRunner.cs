// Stand-in for the DOTween plugin: the list of live tweens and the hidden object whose Update
// advances them. Tweens whose target was destroyed are dropped.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static readonly Dictionary<UnityEngine.Object, List<Tweener>> byTarget =
            new Dictionary<UnityEngine.Object, List<Tweener>>(new SameObject());
        static TweenTicker ticker;

        internal static void Add(Tweener tween)
        {
            if (ticker == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<TweenTicker>();
            }
            tweens.Add(tween);
            List<Tweener> list;
            if (!byTarget.TryGetValue(tween.target, out list))
            {
                list = new List<Tweener>();
                byTarget.Add(tween.target, list);
            }
            list.Add(tween);
        }

        static void Remove(Tweener tween)
        {
            tweens.Remove(tween);
            List<Tweener> list;
            if (byTarget.TryGetValue(tween.target, out list))
            {
                list.Remove(tween);
                if (list.Count == 0) byTarget.Remove(tween.target);
            }
        }

        internal static int Pause(UnityEngine.Object target)
        {
            List<Tweener> list;
            if (!byTarget.TryGetValue(target, out list)) return 0;
            int count = 0;
            foreach (Tweener tween in list)
            {
                if (tween.paused) continue;
                tween.paused = true;
                count++;
            }
            return count;
        }

        internal static int Kill(UnityEngine.Object target)
        {
            List<Tweener> list;
            if (!byTarget.TryGetValue(target, out list)) return 0;
            Tweener[] killed = list.ToArray();
            foreach (Tweener tween in killed) Remove(tween);
            return killed.Length;
        }

        internal static void Tick()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    Remove(tween);
                    continue;
                }
                if (tween.paused) continue;
                if (tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    Remove(tween);
                    tween.Complete();
                }
            }
        }

        // Keys by reference: destroyed objects compare equal to each other.
        class SameObject : IEqualityComparer<UnityEngine.Object>
        {
            public bool Equals(UnityEngine.Object a, UnityEngine.Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(UnityEngine.Object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }

    internal class TweenTicker : MonoBehaviour
    {
        void Update()
        {
            TweenRunner.Tick();
        }
    }
}

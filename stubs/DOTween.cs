// Stand-in for DOTween (DG.Tweening): sequences, callbacks, intervals and an image fade, advanced once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> Active = new List<Tween>();
        internal float Duration, Elapsed;
        private readonly Action<float> _apply;

        internal Tween(Action<float> apply)
        {
            _apply = apply;
            Active.Add(this);
        }

        // Jumps to the end: nested tweens at their end values, callbacks not yet run are not run.
        public void Complete()
        {
            Goto(Duration, false);
            Active.Remove(this);
        }

        internal virtual void Goto(float time, bool runCallbacks)
        {
            Elapsed = time;
            _apply(time);
        }

        internal static void Advance(float deltaTime)
        {
            foreach (Tween tween in Active.ToArray())
            {
                if (!Active.Contains(tween)) continue;
                tween.Goto(Math.Min(tween.Elapsed + deltaTime, tween.Duration), true);
                if (tween.Elapsed >= tween.Duration) Active.Remove(tween);
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Step> _steps = new List<Step>();

        internal Sequence() : base(null)
        {
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _steps.Add(new Step { At = Duration, Callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            Duration += interval;
            return this;
        }

        public Sequence Append(Tween tween)
        {
            Active.Remove(tween);
            _steps.Add(new Step { At = Duration, Nested = tween });
            Duration += tween.Duration;
            return this;
        }

        internal override void Goto(float time, bool runCallbacks)
        {
            Elapsed = time;
            foreach (Step step in _steps)
            {
                if (time + 1e-4f < step.At) break;
                if (step.Nested != null) step.Nested.Goto(Math.Min(time - step.At, step.Nested.Duration), runCallbacks);
                else if (!step.Done)
                {
                    step.Done = true;
                    if (runCallbacks) step.Callback();
                }
            }
        }

        private class Step
        {
            public float At;
            public TweenCallback Callback;
            public Tween Nested;
            public bool Done;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float? from = null;
            return new Tween(time =>
            {
                from ??= target.color.a;
                Color color = target.color;
                // Fades linearly in this stub, while DOTween eases with OutQuad by default unless
                // another ease is set.
                color.a = Mathf.Lerp(from.Value, endValue, time / duration);
                target.color = color;
            }) { Duration = duration };
        }
    }
}

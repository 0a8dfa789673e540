// Stand-in for DOTween, the tweening library, which can't be had here: linear float tweens, advanced
// in the Update of a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void DOSetter<T>(T pNewValue);

    public delegate void TweenCallback();

    public class Tween
    {
        internal DOSetter<float> setter;
        internal float from, to, duration;
        float elapsed;
        bool autoKill = true, killed;
        TweenCallback onComplete;

        public Tween SetAutoKill(bool autoKillOnCompletion)
        {
            autoKill = autoKillOnCompletion;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween Pause()
        {
            DOTween.playing.Remove(this);
            return this;
        }

        /// <summary>Plays again from the start; a killed tween stays killed.</summary>
        public void Restart(bool includeDelay)
        {
            if (killed) return;
            elapsed = 0f;
            if (!DOTween.playing.Contains(this)) DOTween.playing.Add(this);
        }

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            // Values move linearly here, unlike DOTween, whose default ease is OutQuad: halfway
            // through its duration a real tween is three quarters of the way, this one half.
            setter(Mathf.Lerp(from, to, t));
            if (t < 1f) return;
            DOTween.playing.Remove(this);
            killed = autoKill;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        /// <summary>Takes new start and end values, and a new duration unless it is negative.</summary>
        public Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            from = (float)newStartValue;
            to = (float)newEndValue;
            if (newDuration >= 0f) duration = newDuration;
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> playing = new List<Tween>();
        static GameObject host;

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            if (host == null)
            {
                host = new GameObject("[DOTween]");
                host.AddComponent<DOTweenUpdater>();
            }
            Tweener tween = new Tweener { setter = setter, from = startValue, to = endValue, duration = duration };
            playing.Add(tween);
            return tween;
        }
    }

    class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in DOTween.playing.ToArray()) tween.Step(Time.deltaTime);
        }
    }
}

// Stands for DOTween (DG.Tweening): DOLocalMove runs on the frame loop with DOTween's default OutQuad ease, then OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public class Tween {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween {
    }

    public static class ShortcutExtensions {
        /// <summary>
        /// This stub returns a plain Tweener, unlike DOTween, whose DOLocalMove returns a
        /// TweenerCore&lt;Vector3, Vector3, VectorOptions&gt;, and the tween here offers no way to
        /// kill or pause it.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            var tween = new Tweener();
            Vector3 start = target.localPosition;
            float elapsed = 0;
            Action step = null;
            step = () => {
                elapsed += Time.deltaTime;
                float k = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
                k = k * (2 - k);
                var p = new Vector3(start.x + (endValue.x - start.x) * k, start.y + (endValue.y - start.y) * k, start.z + (endValue.z - start.z) * k);
                target.localPosition = snapping ? new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z)) : p;
                if (k >= 1) {
                    StandIn.Engine.Frame -= step;
                    tween.onComplete?.Invoke();
                }
            };
            StandIn.Engine.Frame += step;
            return tween;
        }
    }

    public static class TweenSettingsExtensions {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Plugins.Options {
    public struct VectorOptions {
    }
}

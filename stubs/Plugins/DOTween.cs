// Stands in for the DOTween asset: the tweens the scripts start reach their end value once their
// duration has passed on the frame driver.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// A fade set up in the inspector: it moves the alpha of the object's CanvasGroup (or its
    /// Graphic) from its value at the first play to endValueFloat over duration seconds.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1;
        public float endValueFloat;
        public bool isPlaying;
        float elapsed;
        float startValue = -1;

        public void DOPlay()
        {
            if (startValue < 0)
            {
                startValue = Alpha();
            }
            isPlaying = true;
        }

        public void DOPause() { isPlaying = false; }

        public void DORewind()
        {
            isPlaying = false;
            elapsed = 0;
            if (startValue >= 0)
            {
                SetAlpha(startValue);
            }
        }

        void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            elapsed += Time.deltaTime;
            SetAlpha(Mathf.Lerp(startValue, endValueFloat, duration <= 0 ? 1 : elapsed / duration));
            if (elapsed >= duration)
            {
                isPlaying = false;
            }
        }

        float Alpha()
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            Graphic graphic = GetComponent<Graphic>();
            return group != null ? group.alpha : graphic != null ? graphic.color.a : 1;
        }

        void SetAlpha(float a)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            Graphic graphic = GetComponent<Graphic>();
            if (group != null)
            {
                group.alpha = a;
            }
            else if (graphic != null)
            {
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, a);
            }
        }
    }

    public static class TweenShortcuts
    {
        public static void DOColor(this Graphic target, Color endValue, float duration)
        {
            ColorTween tween = target.gameObject.AddComponent<ColorTween>();
            tween.target = target;
            tween.from = target.color;
            tween.to = endValue;
            tween.duration = duration;
        }
    }

    /// <summary>Runs one DOColor tween and removes itself when done.</summary>
    public class ColorTween : MonoBehaviour
    {
        public Graphic target;
        public Color from;
        public Color to;
        public float duration;
        float elapsed;

        void Update()
        {
            elapsed += Time.deltaTime;
            target.color = Color.Lerp(from, to, duration <= 0 ? 1 : elapsed / duration);
            if (elapsed >= duration)
            {
                Destroy(this);
            }
        }
    }
}

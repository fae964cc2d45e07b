// Stand-in for Unity's UI: CanvasRenderer, Text, Image, RawImage, AspectRatioFitter, Button and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        private float alpha = 1;
        public float GetAlpha() => alpha;
        public void SetAlpha(float alpha) => this.alpha = alpha;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private float fadeFrom, fadeTo, fadeDuration, fadeTime;

        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>
        /// The ignoreTimeScale argument is ignored: Update always advances the fade by
        /// Time.deltaTime, unlike Unity, which uses unscaled time when it is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeDuration = duration;
            fadeTime = 0;
        }

        private void Update()
        {
            if (fadeDuration <= 0) return;
            fadeTime = Math.Min(fadeTime + Time.deltaTime, fadeDuration);
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * fadeTime / fadeDuration);
            if (fadeTime >= fadeDuration) fadeDuration = 0;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; } = 1;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}

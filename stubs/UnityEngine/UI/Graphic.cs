// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the shared base of Image and Text; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color _Color = new Color(1f, 1f, 1f, 1f);
        bool _Fading, _FadeUnscaled;
        float _FadeFrom, _FadeTo, _FadeStart, _FadeDuration;

        /// <summary>While a CrossFadeAlpha runs, the alpha read here is the faded one; setting the colour ends the fade.</summary>
        public Color color
        {
            get
            {
                if (_Fading)
                {
                    float t = _FadeDuration > 0f ? (FadeNow - _FadeStart) / _FadeDuration : 1f;
                    _Color.a = Mathf.Lerp(_FadeFrom, _FadeTo, t);
                    _Fading = t < 1f;
                }
                return _Color;
            }
            set
            {
                _Color = value;
                _Fading = false;
            }
        }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        float FadeNow { get { return _FadeUnscaled ? Time.unscaledTime : Time.time; } }

        /// <summary>Fades the alpha from its current value to alpha over duration seconds.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            _FadeFrom = color.a;
            _FadeTo = alpha;
            _FadeDuration = duration;
            _FadeUnscaled = ignoreTimeScale;
            _FadeStart = FadeNow;
            _Fading = true;
        }
    }
}

/*
 * Oscillates the light's range between its starting range and that range times _BlinkScale,
 * following a sine of elapsed time over duration, shifted by beginTime.
 */
using UnityEngine;

namespace Nostalgia.Example {
  [AddComponentMenu("Nostalgia/Example/BlinkLight")]
  [RequireComponent(typeof(Light))]
  public class BlinkLight : MonoBehaviour {
    public float beginTime = 0;
    public float duration = 1f;
    public float _BlinkScale = 0.8f;
    private Light _Light;
    private float _Range;
    private float _BeginTime;
    void Awake() {
      _Light = GetComponent<Light>();
      _Range = _Light.range;
      _BeginTime = Time.time;
    }
    void Update() {
      if (duration > 0f) {
        var time = ((Time.time - _BeginTime) + beginTime) / duration;
        // Sine's -1..1 is mapped to 0..1: at elapsed 0 with beginTime 0, sin 0 gives 0.5, so the
        // range starts halfway.
        time = (Mathf.Sin(time) + 1f) / 2f;
        _Light.range = Mathf.Lerp(_Range, (_Range*_BlinkScale), time);
      }
    }
  }
}

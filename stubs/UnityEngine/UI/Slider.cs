// Stand-in for the Unity engine: UnityEngine.UI.Slider; the value stays within [0, maxValue].
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float _Value, _MaxValue = 1f;

        public float value
        {
            get { return _Value; }
            set { _Value = Mathf.Clamp(value, 0f, _MaxValue); }
        }

        /// <summary>Changing it clamps the value again, as Unity does.</summary>
        public float maxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; this.value = _Value; }
        }
    }
}

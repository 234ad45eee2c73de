// Stand-in for the Unity engine: UnityEngine.UI.Slider; the value stays within [minValue, maxValue].
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float _Value, _MinValue, _MaxValue = 1f;

        public float value
        {
            get { return _Value; }
            set { _Value = Mathf.Clamp(value, _MinValue, _MaxValue); }
        }

        /// <summary>Changing a bound clamps the value again, as Unity does.</summary>
        public float minValue
        {
            get { return _MinValue; }
            set { _MinValue = value; this.value = _Value; }
        }

        public float maxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; this.value = _Value; }
        }
    }
}

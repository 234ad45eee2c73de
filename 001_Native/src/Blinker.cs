using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the Image while enabled; when disabled the Image is left shown.
/// </summary>
public class Blinker : MonoBehaviour
{
    public float interval = 0.5f;
    private float nextTime;

    void OnEnable()
    {
        nextTime = Time.time;
    }

    void Update()
    {
        if (Time.time > nextTime)
        {
            GetComponent<Image>().enabled = !GetComponent<Image>().enabled;
            nextTime += interval;
        }
    }

    void OnDisable()
    {
        GetComponent<Image>().enabled = true;
    }
}

using UnityEngine;

/// <summary>
/// Floats the ending's UFO up and down (ふわふわ) while enabled.
/// </summary>
public class UfoFuwaFuwa : MonoBehaviour
{
    public float haba = 0.2f;   //上下の幅
    public float speed = 2f;
    private Vector3 startPos;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = startPos + new Vector3(0f, haba * Mathf.Sin(Time.time * speed), 0f);
    }
}

using UnityEngine;

/// <summary>
/// The "you are here" mark on the phone's map. Its parent sits at the map image's origin, and the
/// mark goes to the hero's world position times scale.
/// </summary>
public class ParsecMapPointer : MonoBehaviour
{
    public bool checkSwitch;    //電話を開いたときに立てられ、位置を一度更新する
    public GameObject player;
    public float scale = 1f;

    void Update()
    {
        if (checkSwitch)
        {
            checkSwitch = false;
            Vector3 p = player.transform.position;
            transform.localPosition = new Vector3(p.x * scale, p.y * scale, 0f);
        }
    }
}

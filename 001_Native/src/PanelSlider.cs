using UnityEngine;

/// <summary>
/// Slides the status panel by mode: 0 walking (tucked away), 1 event or phone (hidden), 2 normal,
/// 3 menu (widened).
/// </summary>
public class PanelSlider : MonoBehaviour
{
    public Vector2[] slidePos = new Vector2[4];     //モードごとの位置（ローカル）
    public float slideTime = 0.2f;

    public void SlideInOut(int mode)
    {
        FlagManager.Instance.ObjectMover(gameObject.name, slidePos[mode].x, slidePos[mode].y, slideTime);
    }
}

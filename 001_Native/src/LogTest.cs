/*
 * Debug helper that subscribes OnPress to TouchEventHandler's onPress in Start and logs one
 * message when a press begins and another when it ends.
 */
using UnityEngine;

/// <summary>
/// デバイスの画面のタップなどの入力テスト用
/// </summary>
public class LogTest : MonoBehaviour
{
    void Start()
    {
        // タップされた瞬間を感知する
        SingletonMonoBehaviour<TouchEventHandler>.Instance.onPress += OnPress;
    }

    /// <summary>
    /// オブジェクトがタップされた時に呼ばれる
    /// </summary>
    /// <param name="isPressed">押していたらtrue。離したらfalse</param>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Debug.Log("タップされた！");
        }
        else
        {
            Debug.Log("タップ終わった！");
        }
    }
}

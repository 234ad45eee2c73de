/*
 * Starts a two-second faded load of Scene1 through FadeManager when FadeScene is called.
 */
using UnityEngine;
using UnityEngine.UI;


public class FadeSample : MonoBehaviour {

    /// <summary>
    /// フェードアウトを開始します
    /// フェードのテストに使っています
    /// </summary>
    public void FadeScene()
    {
        FadeManager.Instance.LoadLevel("Scene1", 2.0f, true);
    }
}

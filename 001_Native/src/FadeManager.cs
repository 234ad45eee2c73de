using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene behind a fade to black. It lives in the manager scene and survives scene loads.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    public Image fadeImage;     //画面全体を覆う黒い画像。フェード中だけ表示してタップをふさぐ

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Fades out over interval seconds, loads the scene, then fades back in over interval. The
    /// flag (always true at the callers) has no known meaning and is not used.
    /// </summary>
    public void LoadLevel(string scene, float interval, bool flag)
    {
        StartCoroutine(TransScene(scene, interval));
    }

    IEnumerator TransScene(string scene, float interval)
    {
        fadeImage.enabled = true;
        float time = 0f;
        while (time < interval)
        {
            time += Time.deltaTime;
            fadeImage.color = new Color(0f, 0f, 0f, Mathf.Clamp01(time / interval));
            yield return null;
        }
        SceneManager.LoadScene(scene);
        while (time > 0f)
        {
            time -= Time.deltaTime;
            fadeImage.color = new Color(0f, 0f, 0f, Mathf.Clamp01(time / interval));
            yield return null;
        }
        fadeImage.enabled = false;
    }
}

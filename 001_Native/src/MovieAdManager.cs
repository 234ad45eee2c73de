/*
 * Wraps Unity Ads rewarded video. One persistent instance survives scene loads. CanPlay reports
 * whether the "rewardedVideo" placement is supported and ready. Play shows that placement and
 * routes the result to one of three optional callbacks.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MovieAdManager : SingletonMonoBehaviour<MovieAdManager>
{

    void Awake()
    {

        // A second copy arriving with a new scene removes its whole GameObject and returns, so
        // only the first instance stays alive across loads.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        if (Advertisement.isSupported)
        {
   
        }
        else
        {
            Debug.Log("プラットフォームがUnityAdsに対応していません");
        }
    }


    /// <summary>
    /// 再生可能かを確認する
    /// </summary>
    public bool CanPlay()
    {
        return (Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"));
    }


    /// <summary>
    /// 指定した場所で広告を再生する
    /// </summary>
    public void Play(
        System.Action OnFinished = null,
        System.Action OnFailed = null,
        System.Action OnSkipped = null)
    {


        // Null callbacks are skipped by ?.Invoke, so any outcome may be left unhandled by the
        // caller.
        System.Action<ShowResult> returnResult = (result) =>
        {

            if (result == ShowResult.Finished)
            {
                // 終了したときの処理
                OnFinished?.Invoke();
            }
            else if (result == ShowResult.Failed)
            {
                // 失敗したときの処理
                OnFailed?.Invoke();
            }
            else if (result == ShowResult.Skipped)
            {
                // スキップしたときの処理
                OnSkipped?.Invoke();
            }
        };

        Advertisement.Show
        (
            "rewardedVideo",
            new ShowOptions() { resultCallback = returnResult }
        );
    }


}

/*
 * Drives the buttons of the music list screen. Each musicButton writes its clip and its own
 * GameObject into nowBgmSelect and nowselectBtn, and pushPlayBtn then plays that clip and moves
 * the blinking marker from the entry held in nowplaying to the new one. The side and title
 * handlers play a sound effect and fade to another scene, and pushTitle first resets FlagManager
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MusicPlayBtn : MonoBehaviour {
    public AudioClip nowBgmSelect;
    public GameObject nowselectBtn;

    public GameObject nowplaying;

    // Use this for initialization
    void Start () {
	
	}

    public void pushPlayBtn()
    {
        // Stops the current BGM before the selection is played directly at volume 0.9.
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayDirect(nowBgmSelect, 0.9f);


        // nowplaying is empty until the first play, so there is no earlier entry to stop blinking
        // then.
        if (nowplaying)
        {
            nowplaying.GetComponent<musicButton>().blinkEnd();
        }

        // nowselectBtn is filled by musicButton.pushMusicButton and must hold a musicButton before
        // Play is pressed.
        nowselectBtn.GetComponent<musicButton>().blinkStart();
        nowplaying = nowselectBtn;
    }

    public void pushsideA()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1", 0.8f);


        // The side A and side B handlers differ only in the target scene, and both fade for 0.5
        // seconds.
        FadeManager.Instance.LoadLevel("soundtrack-a", 0.5f, true);
    }

    public void pushsideB()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se1", 0.8f);
        FadeManager.Instance.LoadLevel("soundtrack-b", 0.5f, true);
    }

    public void pushTitle()
    {

        // The flags are set before LoadLevel is called, so they are already in place when the fade
        // loads the first scene.
        SingletonMonoBehaviour<FlagManager>.Instance.menuMode = FlagManager.menuModeState.title;
        SingletonMonoBehaviour<FlagManager>.Instance.statWindowNow = false;

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47", 1f);

        SingletonMonoBehaviour<FlagManager>.Instance.gameMode = false;
        SingletonMonoBehaviour<FlagManager>.Instance.restartFlag = true;

        FadeManager.Instance.LoadLevel("first", 1.0f, true);
    }

    // Update is called once per frame
    void Update () {
	    
	}
}

/*
 * One entry in the music list. Pressing it moves the cursor onto it, hands its clip and itself to
 * the MusicPlayBtn on playBtn, shows its name and description, and plays a sound effect.
 * MusicPlayBtn calls blinkStart and blinkEnd, and while blinking, Update flips the Image's
 * visibility every interval seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class musicButton : MonoBehaviour {
    public string itemName = string.Empty;
    public string itemData = string.Empty;
    public int itemNo;
    public GameObject playBtn;
    public GameObject cursol;
    public GameObject nameDisp;
    public GameObject Desc;
    public AudioClip musicFile;

    public bool blinkFlag;
    private float nextTime;

    public float interval = 0.3f;

    // Use this for initialization
    void Start () {

	    
	}

    public void blinkStart()
    {
        // Starting from the current time makes the first toggle happen on the next frame.
        nextTime = Time.time;
        blinkFlag = true;
    }

    public void blinkEnd()
    {
        blinkFlag = false;
        // Re-enabling the Image keeps the entry from staying hidden when blinking stops in the off
        // phase.
        GetComponent<Image>().enabled = true;
    }

    public void pushMusicButton()
    {
        cursol.transform.position = transform.position;
        playBtn.GetComponent<MusicPlayBtn>().nowBgmSelect = musicFile;
        playBtn.GetComponent<MusicPlayBtn>().nowselectBtn = gameObject;

        nameDisp.GetComponent<Text>().text = itemName;

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se0", 1);


        Desc.GetComponent<Text>().text = itemData;
    }

    // Update is called once per frame
    void Update () {
	    if(blinkFlag && Time.time > nextTime)
        {
            GetComponent<Image>().enabled =!  GetComponent<Image>().enabled;

            // Adding to the scheduled time keeps toggles on a fixed grid, so after a long frame
            // the following frames each toggle until it catches up.
            nextTime += interval;
        }
	}
}

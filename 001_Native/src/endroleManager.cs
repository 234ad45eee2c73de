/*
 * Runs the ending credits on a fixed timeline. Start sets the movements of the credit and ending
 * objects, writes the clear time, and queues delayed calls measured from scene start. At 320 s
 * ufoEnd locks movement and shrinks the UFO. Fades start on the last photo, the closing text and
 * the time at 324, 326 and 332 s, and at 332 s endingEnd saves the raised clear count and shows
 * the title button. pushTitle resets the menu and game flags before loading the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class endroleManager : MonoBehaviour
{
    public bool endEndFlag;
    public GameObject ufo;
    public GameObject lastPhoto;
    public GameObject oshimai;
    public GameObject titleBtn;
    public GameObject playtime;
    string playtimetext;

    void Start()
    {
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2 ("endrole", 0f, 14000f, 324.0f); 
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover2 ("ending1", 8600f, 0f, 324.0f); 

		playtimetext = string.Empty;
		// Values 8, 7 and 6 are printed in that order, each padded to two digits, so 1, 5 and 9
		// give "01 : 05 : 09".
		playtimetext += "CLEAR TIME  " + CacheData.Entity.gameVars [8].ToString ("00")+" : ";
		playtimetext += CacheData.Entity.gameVars [7].ToString ("00")+" : ";
		playtimetext += CacheData.Entity.gameVars [6].ToString ("00");
		playtime.GetComponent<Text> ().text = playtimetext;

		StartCoroutine(this.DelayMethod(324.0f, fadeSwitcher,true,lastPhoto));
		StartCoroutine(this.DelayMethod(326.0f, fadeSwitcher,true,oshimai));
		StartCoroutine(this.DelayMethod(332.0f, fadeSwitcher,true,playtime));

		StartCoroutine(this.DelayMethod(332.0f, endingEnd));
		StartCoroutine(this.DelayMethod(320.0f, ufoEnd));

    }


    public void ufoEnd()
    {
		SingletonMonoBehaviour<FlagManager>.Instance.idouDekiru =false;
		ufo.GetComponent<UfoFuwaFuwa>().enabled=false;
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover3("player", 5.5f,7.5f, 2.0f);
		// The shrink to zero begins one second after the call and lasts two.
		iTween.ScaleTo(ufo, iTween.Hash("x", 0, "y", 0, "time", 2.0f,"delay",1.0f));
    }

    public void endingEnd()
    {
        endEndFlag=true;
		SaveData.SetInt("CLEAR_COUNT",CacheData.Entity.clearCount+1);
		SaveData.Save ();
        Debug.Log("エンディング終了");
        titleBtn.SetActive(true);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM( "bgm36", 0.9f,0);
    }

    public void pushTitle()
    {
		SingletonMonoBehaviour<FlagManager>.Instance.menuMode=FlagManager.menuModeState.title;
		SingletonMonoBehaviour<FlagManager>.Instance.statWindowNow = false;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47", 1.0f);
		SingletonMonoBehaviour<FlagManager>.Instance.gameMode =false;
		SingletonMonoBehaviour<FlagManager>.Instance.restartFlag=true;

		FadeManager.Instance.LoadLevel("first",1.0f,true);//titleload

    }

	private void fadeSwitcher(bool onoff,GameObject obj)
	{

		if (onoff == true) {
			obj.GetComponent<ObjectFader> ().onSwitch = true;
		} else {
			obj.GetComponent<ObjectFader> ().offSwitch = true;
		}
	}




    void Update()
    {
    }
}

/*
 * Starts a new game that carries over the player's growth from a chosen save slot. The slot number
 * is FlagManager.nowSelect[7] minus 10, so the selection 11 means slot 1. An empty slot only plays
 * an error sound. While an item error is pending, the same press clears that error instead.
 * Otherwise CacheData is reset, then the stats, enemy counts and some fixed flags are filled in
 * before the map loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class strongNewGame : MonoBehaviour {

    /// <summary>
    /// Scratch slot number for pushStrongStart.
    /// </summary>
    int sNo, boolint;

	// Use this for initialization
	void Start () {
	}
	
	public void pushStrongStart() {
		sNo = SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[7];
		sNo -= 10;
		string s = SaveData.GetString("SAVE_DATE_" + sNo, "no");

		// The save date key doubles as the test for whether the slot exists.
		if(s == "no"){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14",0.6f);
		}else{
			// errorMes sets itemErrorMode, so the first press after an error message dismisses it
			// rather than starting the game.
			if (SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode == true) {
				SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();
			} else {
				gameObject.SetActive(false);
				sNo = SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[7];
				sNo -= 10;
				// Refresh runs first so that only the values copied below survive from the old
				// save.
				CacheData.Entity.Refresh();
				CacheData.Entity.actionX = SaveData.GetFloat ("ACTX_" + sNo, 0f);
				CacheData.Entity.actionY = SaveData.GetFloat ("ACTY_" + sNo, -250f);
				CacheData.Entity.parsecX = SaveData.GetFloat ("PSCX_" + sNo, 300f);
				CacheData.Entity.parsecY = SaveData.GetFloat ("PSCY_" + sNo, 450f);
				CacheData.Entity.nowHp  = SaveData.GetInt("NOW_HP_" + sNo, 0);
				CacheData.Entity.nowMp  = SaveData.GetInt("NOW_MP_" + sNo, 0);
				CacheData.Entity.maxHp  = SaveData.GetInt("MAX_HP_" + sNo, 0);
				CacheData.Entity.maxMp  = SaveData.GetInt("MAX_MP_" + sNo, 0);
				CacheData.Entity.nowExp  = SaveData.GetInt("NOW_EXP_" + sNo, 0);
				CacheData.Entity.level  = SaveData.GetInt("LEVEL_" + sNo, 0);
				CacheData.Entity.nextExp  = SaveData.GetInt("NEXT_EXP_" + sNo, 0);
				// Fixed flags and a variable value set on every carried-over start, whatever the
				// slot held.
				CacheData.Entity.gameFlag[329] = true;
				CacheData.Entity.gameFlag[376] = true;
				CacheData.Entity.apuriFlag[2] = true;

				CacheData.Entity.gameVars[4] = 126;
				for (int i = 0; i < 128; i++) { 
					CacheData.Entity.tekiBeat[i] = SaveData.GetInt ("TEKI_BEAT" + i + "_" + sNo, 0);
				}
				for (int i = 0; i < 3; i++) { 
					CacheData.Entity.gaman[i] = SaveData.GetInt ("GAMAN" + i + "_" + sNo, 0);
					CacheData.Entity.kougeki[i] = SaveData.GetInt ("KOUGEKI" + i + "_" + sNo, 0);
				}
				Debug.Log(sNo + "番で強くて初めから！");
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se47",1f);
				SingletonMonoBehaviour<FlagManager>.Instance.loadSitaFlag = true;
				SingletonMonoBehaviour<FlagManager>.Instance.gameMode = true;
				// nowMapNo is not read from the slot, so the map loaded is whatever Refresh left
				// in nowMapNo.
				FadeManager.Instance.LoadLevel("map" + CacheData.Entity.nowMapNo, 2.0f, true);

			}
		}
	}

	/// <summary>
	/// Shows the message in the event text window and enters item-error mode, which pushStrongStart
	/// checks on the next press.
	/// </summary>
	void errorMes(string naiyo = "エラー!"){
		GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text = naiyo;
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover("PanelEventText", 0f, 0f, 0.1f);
		SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode = true;
		SingletonMonoBehaviour<FlagManager>.Instance.startTapWait(true);
	}
}

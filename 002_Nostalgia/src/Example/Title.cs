/*
 * Holds time at scale 0 on the title screen and shows the best time saved in PlayerPrefs. It waits
 * for the splash screen to finish and for a Submit press, then enables the player and in-game UI
 * and restores time. Finally it fires beginGameEvent and destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/Title")]
	/// <summary>
	/// ゲームのタイトル画面。
	/// ゲームの操作説明を表示したり、
	/// スライドショー機能を持っている。
	/// </summary>
	public class Title : MonoBehaviour
	{
		/// <summary>
		/// Uses the same key string as Timer, so both read and write the same record.
		/// </summary>
		static readonly string _RecordTimePrefsKey = "RecordTime";
		public Player _Player;
		public UnityEvent beginGameEvent = new UnityEvent();
		public GameObject _InGameUI;
		public Text _RecordText;
		public GameObject _RecordResetButton;

		void Start()
		{
			Time.timeScale = 0f;
			if(PlayerPrefs.HasKey(_RecordTimePrefsKey))
			{
				// F3 shows three decimals; for example, 12.3456 is displayed as 12.346.
				_RecordText.text = PlayerPrefs.GetFloat(_RecordTimePrefsKey).ToString("F3");
				_RecordResetButton.SetActive(true);
			}
			else
			{
				_RecordText.text = "----";
			}
			StartCoroutine(WaitSubmit());
		}

		IEnumerator WaitSubmit()
		{
			while(!SplashScreen.isFinished)
			{
				yield return null;
			}
			// Waits one extra frame and resets input axes before polling Submit, so the title
			// starts listening from a cleared input state.
			yield return null;
			Input.ResetInputAxes();
			while(!Input.GetButtonDown("Submit"))
			{
				yield return null;
			}
			_Player.enabled = true;
			_InGameUI.SetActive(true);
			Time.timeScale = 1;
			beginGameEvent.Invoke();
			Destroy(gameObject);
		}

		public void OnRecordReset()
		{
			// Deleting the key makes the next goal time a new record.
			PlayerPrefs.DeleteKey(_RecordTimePrefsKey);
			_RecordText.text = "----";
		}
	}
}

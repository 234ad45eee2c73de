/*
 * Counts play time each frame and shows whole seconds and three-digit milliseconds. On reaching
 * the goal it stops counting and saves the time to PlayerPrefs when it beats the stored record.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/Timer")]
	/// <summary>
	/// ゲーム中の時間を管理するクラス。
	/// </summary>
	public class Timer : MonoBehaviour
	{
		static readonly string _RecordTimePrefsKey = "RecordTime";
		[SerializeField] Text _SecText;
		[SerializeField] Text _MilliSecText;
		[SerializeField] GameObject _NewRecort;

		float _Timer;
		bool _IsUpdate = true;
		public float timer{get{return _Timer;}}

		public void OnGoal()
		{
			_IsUpdate = false;
			// A missing key counts as a new record; an equal time does not replace the saved one.
			if(!PlayerPrefs.HasKey(_RecordTimePrefsKey) || PlayerPrefs.GetFloat(_RecordTimePrefsKey) > _Timer)
			{
				PlayerPrefs.SetFloat(_RecordTimePrefsKey,_Timer);
				_NewRecort.SetActive(true);
			}
		}

		void Update()
		{
			if(!_IsUpdate)
			{
				return;
			}
			// Scaled deltaTime is used, so the count pauses whenever Time.timeScale is 0.
			_Timer += Time.deltaTime;
			int sec = Mathf.FloorToInt(_Timer);
			_SecText.text = sec.ToString();
			// Example: 12.3456 s shows 12 and 345.
			_MilliSecText.text = Mathf.FloorToInt((_Timer - sec) * 1000f).ToString("000");
		}
	}
}

/*
 * Keeps one scene-wide stage controller, reached through static methods, that swaps stage
 * instances and their background music behind a screen fade. ChangeStage goes through
 * ChangeStageInternal, which drops a repeat request for the same prefab and door, then starts a
 * coroutine. The coroutine freezes time, fades the screen and music out, destroys the old stage,
 * instantiates the new one, places the player at the chosen door and fades back in. Awake must run
 * before any static call, because the static methods dereference the instance it stores.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/StageManager")]
	[RequireComponent(typeof(AudioSource))]
	/// <summary>
	/// ステージを管理するクラス。
	/// ステージの切り替えなどを行う。
	/// </summary>
	public class StageManager : MonoBehaviour
	{
		private static StageManager _Instance;
		private static StageManager instance{ get{return _Instance;} }
		// ステージ
		// 現在のステージ
		public Stage currentStage;
		// プレイヤー
		public Player player;
		// カメラコントローラ
		public CameraController cameraController;
		// 背景の色。フェードイン＆アウトに使用。
		public Image screenFade;
		// BGMなどを鳴らすためのオーディオソース
		AudioSource _AudioSource;
		// 初期化
		void Awake()
		{
			// The last StageManager to wake becomes the stored instance used by ChangeStage and
			// ChangeBGM.
			_Instance = this;
			_AudioSource = GetComponent<AudioSource>();
			cameraController.Initialize(currentStage);
		}
		void Start()
		{
		}
		void OnEnable()
		{
			screenFade.gameObject.SetActive(true);
			// A zero-second cross-fade to alpha 0 hides the image at once while leaving it active,
			// so later CrossFadeAlpha calls can fade it back up.
			screenFade.CrossFadeAlpha(0f,0f,true);
		}
		/// <summary>
		/// Fades the screen image to alpha and moves the audio volume linearly from its current
		/// value to volume over duration seconds of unscaled time, so it keeps running while
		/// Time.timeScale is 0. The loop can end with t below 1, so the final line sets the exact
		/// target; with duration 0 the loop is skipped and only that line runs. Example: going from
		/// 0.1 to 0 over 1 s gives 0.05 at 0.5 s.
		/// </summary>
		IEnumerator WaitFade(float alpha, float volume, float duration)
		{
			screenFade.CrossFadeAlpha(alpha,duration,true);
			float preVolume = _AudioSource.volume;
			float time = Time.unscaledTime;
			while(Time.unscaledTime - time < duration)
			{
				float t = Mathf.Clamp01((Time.unscaledTime - time) / duration);
				_AudioSource.volume = Mathf.Lerp(preVolume,volume,t);
				yield return null;
			}
			_AudioSource.volume = volume;
		}

		/// <summary>
		/// Starts the current stage's music looping at whatever volume the source already has; with
		/// no stage set, nothing plays.
		/// </summary>
		public void BeginGame()
		{
			if(currentStage == null)
			{
				return;
			}
			_AudioSource.clip = currentStage.bgm;
			_AudioSource.loop = true;
			_AudioSource.Play();
		}

		Stage currentStagePrefab;
		int currentDoorNo = -1;

		IEnumerator ChangeStageCoroutine(Stage stage, int doorNo)
		{
			// Time stays frozen for the whole swap; the fades still progress because they read
			// unscaled time and pass true for ignoreTimeScale.
			Time.timeScale = 0;
			yield return StartCoroutine(WaitFade(1f,0f,1f));
			if(currentStage != null)
			{
				_AudioSource.Stop();
				_AudioSource.clip = null;
				Destroy(currentStage.gameObject);
				currentStage = null;
				player.ClearGround();
				InfoBoard.Close();
			}
			if(stage != null)
			{
				// The new instance is parented under this manager, so destroying it on the next
				// swap removes the whole stage.
				currentStage = Instantiate(stage);
				currentStage.transform.SetParent(transform);
				// A door number outside the door list leaves the player where it already is.
				var door = 0 <= doorNo && doorNo < currentStage.doors.Count ? currentStage.doors[doorNo] : null;
				if(door != null)
				{
					Vector3 playerPos = door.position;
					// The player is placed half a unit below the door; for example, a door at y 3
					// puts the player at y 2.5.
					playerPos.y -= 0.5f;
					player.transform.position = playerPos;
				}
				cameraController.Initialize(currentStage);
				_AudioSource.clip = currentStage.bgm;
				_AudioSource.loop = true;
				_AudioSource.Play();
			}
			// The fade-in raises the music to 0.1 rather than restoring the volume it had before,
			// and normal time resumes only after it finishes.
			yield return StartCoroutine(WaitFade(0f,0.1f,1f));
			Time.timeScale = 1;
		}

		void ChangeStageInternal(Stage stage, int doorNo)
		{
			// Compares against the prefab passed in, not the spawned instance, so asking again for
			// the same prefab and door does nothing. The initial values are null and -1, so
			// ChangeStage(null, -1) is ignored on the first call.
			if(currentStagePrefab == stage && currentDoorNo == doorNo)
			{
				return;
			}
			currentStagePrefab = stage;
			currentDoorNo = doorNo;
			StartCoroutine(ChangeStageCoroutine(stage,doorNo));
		}

		public static void ChangeStage(Stage stage, int doorNo)
		{
			_Instance.ChangeStageInternal(stage,doorNo);
		}
		void ChangeBGMInternal(AudioClip clip, bool loop)
		{
			_AudioSource.clip = clip;
			_AudioSource.loop = loop;
			_AudioSource.Play();
		}
		/// <summary>
		/// Replaces the clip and starts playback immediately with no fade, and leaves the
		/// remembered prefab and door unchanged.
		/// </summary>
		public static void ChangeBGM(AudioClip clip, bool loop)
		{
			_Instance.ChangeBGMInternal(clip,loop);
		}
	}
}

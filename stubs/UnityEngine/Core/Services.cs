// Stand-in for the Unity engine: Time (a simulated clock), Input (what the host injects), Application, Debug,
// PlayerPrefs (a file under persistentDataPath), Resources, TextAsset, SceneManager, SplashScreen, AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static float frameDelta;

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = frameDelta = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		/// <summary>
		/// A button name that is not defined gives false here, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		/// <summary>
		/// An axis with no value gives 0 here, unlike Unity, which throws for an axis not set up in
		/// its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static void ResetInputAxes()
		{
			buttonsDown.Clear();
			axes.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
		}
		internal static void Reset()
		{
			ResetInputAxes();
			mousePosition = Vector3.zero;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static bool isShowingSplashScreen { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Always Japanese here, whereas Unity reports the language of the device it runs on.
		/// </summary>
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.Japanese;
		public static void OpenURL(string url)
		{
			// Only records the URL in the host's list and logs it; nothing is opened, unlike
			// Unity.
			Host.Urls.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(Convert.ToString(message)); }
		public static void LogError(object message) { Write("ERROR " + message); }
		internal static void LogException(Exception e) { Write("ERROR " + e); }
		static void Write(string line)
		{
			Host.Log.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(File))
					{
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}
		static void Write()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
		}
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static float GetFloat(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0f;
		}
		public static void SetFloat(string key, float value)
		{
			// Each set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
			Write();
		}
		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Write();
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>A registered asset, or a TextAsset from Resources/&lt;path&gt;.txt beside the program; null when absent.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset)) return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && System.IO.File.Exists(file))
			{
				return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class AndroidJavaObject
	{
		/// <summary>
		/// The class name and arguments are ignored and no Java object is created, unlike Unity on
		/// Android.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }

		/// <summary>Answers from the device readings that the host or a run sets; there is no device otherwise.</summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object v;
			if (!Host.Device.TryGetValue(methodName, out v)) throw new InvalidOperationException("No device reading for " + methodName);
			return (T)Convert.ChangeType(v, typeof(T));
		}
	}
}

namespace UnityEngine.Rendering
{
	public static class SplashScreen
	{
		public static bool isFinished { get { return true; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool IsValid() { return name != null && Engine.loadedScenes.Contains(name); }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		/// <summary>Builds the scene at the end of the frame, as Unity loads it on the next one.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Engine.sceneQueue.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}
		public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}

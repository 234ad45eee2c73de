// Stand-in for the Unity engine: the one small class through which the host program (example/ and the tests) plays
// the part of the Unity player: registers scenes and assets, starts the program, steps frames, injects input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>One frame of unscaled time.</summary>
		public const float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Urls = new List<string>();
		/// <summary>Readings of the device plug-ins that AndroidJavaObject answers, by method name.</summary>
		public static readonly Dictionary<string, object> Device = new Dictionary<string, object>();
		/// <summary>Prints the log as it grows.</summary>
		public static bool Echo;

		public static string DataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; PlayerPrefs.Reload(); }
		}

		public static void Scene(string name, Action build) { Engine.builders[name] = build; }
		/// <summary>A prefab root for Resources.Load or a scene field: its scripts never run; parent children to it before adding their components.</summary>
		public static GameObject Prefab(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { isAsset = true };
			Engine.assets[path] = go;
			return go;
		}

		/// <summary>Runs the RuntimeInitializeOnLoadMethod hooks of the given assemblies around the load of the first scene.</summary>
		public static void Start(string firstScene, params Assembly[] assemblies)
		{
			var hooks = assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() }).Where(h => h.a != null).ToList();
			foreach (var h in hooks.Where(h => h.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) h.m.Invoke(null, null);
			Engine.sceneQueue.Insert(0, new KeyValuePair<string, SceneManagement.LoadSceneMode>(firstScene, SceneManagement.LoadSceneMode.Single));
			Engine.LoadQueuedScenes();
			foreach (var h in hooks.Where(h => h.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) h.m.Invoke(null, null);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(FrameTime);
		}
		/// <summary>Steps frames until the given unscaled seconds have passed.</summary>
		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 0.001f)); }

		public static void Press(string button) { Input.buttonsDown.Add(button); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void MouseDown(Vector3 position)
		{
			Input.mousePosition = position;
			Input.mouseDown[0] = true;
		}
		public static void MouseUp(Vector3 position)
		{
			Input.mousePosition = position;
			Input.mouseUp[0] = true;
		}

		/// <summary>
		/// A tap on the named active object: its Button and its pointer-click handlers. False when no such object is active
		/// or a raycast filter on it or a parent lets the tap through.
		/// </summary>
		public static bool Tap(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(Vector2.zero, Camera.main))) return false;
			try
			{
				go.GetComponent<Button>()?.Tap();
				foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
				{
					if ((h as Behaviour)?.isActiveAndEnabled != false) h.OnPointerClick(new PointerEventData(EventSystem.current));
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		/// <summary>
		/// What the screen and the speakers would give of the object and its active children, a line each: its world
		/// position (and turn), its pictures' sprites and alpha, its light's range, its animator's parameters, its sounds
		/// and particles.
		/// </summary>
		public static string Describe(GameObject go, string indent = "")
		{
			Vector3 p = go.transform.position;
			Quaternion q = go.transform.rotation;
			var parts = new List<string> { string.Format(CultureInfo.InvariantCulture, "at ({0:0.##}, {1:0.##})", p.x, p.y) };
			if (q.z != 0f) parts.Add(string.Format(CultureInfo.InvariantCulture, "turned {0:0.#}°", 2.0 * Math.Atan2(q.z, q.w) * 180.0 / Math.PI));
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Image i) parts.Add(string.Format(CultureInfo.InvariantCulture, "image {0} alpha {1:0.##}{2}", i.sprite?.name, i.color.a, i.enabled ? "" : " hidden"));
				else if (c is SpriteRenderer r) parts.Add("sprite " + r.sprite?.name + (r.enabled ? "" : " hidden"));
				else if (c is Light l) parts.Add(string.Format(CultureInfo.InvariantCulture, "light range {0:0.##}", l.range));
				else if (c is Animator a) parts.Add("animator " + string.Join(" ", a.Parameters.Select(x => x.Key + "=" + x.Value)));
				else if (c is AudioSource s) parts.Add("audio " + s.clip?.name + (s.isPlaying ? " playing" : " stopped"));
				else if (c is ParticleSystem ps) parts.Add("particles " + (ps.IsAlive(false) ? "playing" : "stopped"));
			}
			string text = indent + go.name + ": " + string.Join(", ", parts);
			foreach (Transform t in go.transform.children) if (t.gameObject.activeSelf) text += "\n" + Describe(t.gameObject, indent + "  ");
			return text;
		}

		/// <summary>Clears every object, scene, asset, input and the clock, as between two runs.</summary>
		public static void Reset()
		{
			Engine.Clear();
			Log.Clear();
			Urls.Clear();
			Device.Clear();
			PlayerPrefs.Reload();
		}
	}
}

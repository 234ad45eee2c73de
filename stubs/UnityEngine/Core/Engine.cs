// Stand-in for the Unity engine: the player loop (messages by name, Start/FixedUpdate/Update/LateUpdate, coroutines,
// Invoke, deferred destruction) and scene loading from builders that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<KeyValuePair<string, LoadSceneMode>> sceneQueue = new List<KeyValuePair<string, LoadSceneMode>>();
		internal static readonly List<string> loadedScenes = new List<string>();
		internal static string activeScene = "";
		internal static int frame;
		internal static bool loading;
		static float fixedTime;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Register(GameObject go)
		{
			go.scene = activeScene;
			objects.Add(go);
		}

		/// <summary>Every component of type T on a scene object that is active in the hierarchy.</summary>
		internal static IEnumerable<T> Live<T>()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (!c.destroyed && c is T t) yield return t;
			}
		}

		static MethodInfo Find(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
			}
			return methods[key] = m;
		}

		/// <summary>Calls the named message on the most derived type that declares it; false when there is none.</summary>
		internal static bool Message(object target, string name, object[] args = null)
		{
			return Call(target, name, args, out _);
		}

		internal static bool Call(object target, string name, object[] args, out object result)
		{
			result = null;
			MethodInfo m = Find(target.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return false;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void Awaken(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		/// <summary>Runs Awake or OnEnable on the components that the activation of go reached.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) Awaken(b);
				else if (b.enabled) Message(b, "OnEnable");
			}
			foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && b.awoken && b.enabled && !b.destroyed) Message(b, "OnDisable");
			}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || loading) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				// As in Unity, every component of the hierarchy gets OnDisable before any is destroyed.
				if (g.activeInHierarchy) Deactivate(g);
				Remove(g);
			}
			else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component c)
			{
				Finish(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Remove(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) Remove(t.gameObject);
			foreach (Component c in g.components.ToArray()) Finish(c, false);
			g.destroyed = true;
			g.transform.SetParentRaw(null);
			objects.Remove(g);
		}

		static void Finish(Component c, bool active)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (active && b.enabled) Message(b, "OnDisable");
				Message(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Live<MonoBehaviour>().ToList();
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Message(b, message);
		}

		internal static void Frame(float dt)
		{
			frame++;
			Time.unscaledTime += dt;
			Time.frameDelta = dt * Time.timeScale;
			Time.time += Time.frameDelta;
			Time.deltaTime = Time.frameDelta;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.awoken || b.started || !b.isActiveAndEnabled) continue;
				b.started = true;
				object r;
				Call(b, "Start", null, out r);
				if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
			}
			// This loop runs every fixed step owed to Time.time, with no cap. Unity limits the
			// catch-up by Time.maximumDeltaTime. So with a large timeScale, this stub can run many
			// FixedUpdate and Physics2D passes in one frame.
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				// Only deltaTime switches to the fixed step here. Time.time keeps the frame's
				// value during FixedUpdate, whereas Unity returns Time.fixedTime there.
				Time.deltaTime = Time.fixedDeltaTime;
				Pass("FixedUpdate");
				Physics2D.Step();
				Time.deltaTime = Time.frameDelta;
			}
			Pass("Update");
			foreach (var i in invokes.Where(i => i.Key <= Time.time).ToList())
			{
				invokes.Remove(i);
				i.Value();
			}
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready) c.MoveNext();
			coroutines.RemoveAll(c => c.done);
			Pass("LateUpdate");
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			LoadQueuedScenes();
			Input.EndFrame();
		}

		internal static void LoadQueuedScenes()
		{
			while (sceneQueue.Count > 0)
			{
				var s = sceneQueue[0];
				sceneQueue.RemoveAt(0);
				Load(s.Key, s.Value);
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			Action build;
			if (!builders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in objects.ToArray())
				{
					if (g.transform.parent == null && !g.dontDestroy && !g.isAsset) DestroyNow(g);
				}
				loadedScenes.Clear();
			}
			string previous = activeScene;
			activeScene = name;
			loadedScenes.Add(name);
			int first = objects.Count;
			loading = true;
			try { build(); }
			finally { loading = false; }
			if (mode == LoadSceneMode.Additive && previous != "") activeScene = previous;
			foreach (GameObject g in objects.Skip(first).ToList())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) if (g.activeInHierarchy) Awaken(c);
			}
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			foreach (Object a in assets.Values) a.destroyed = true;
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); builders.Clear(); assets.Clear();
			sceneQueue.Clear(); loadedScenes.Clear();
			activeScene = "";
			frame = 0;
			fixedTime = 0;
			loading = false;
			Time.Reset();
			Input.Reset();
			Physics2D.Clear();
		}
	}
}

// Stand-in for the Unity engine: GameObject (components, activation, Find by path, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		internal bool dontDestroy;
		internal bool isAsset;
		internal string scene;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			_transform.go = this;
			this.components.Add(_transform);
			Engine.Register(this);
			foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfRaw; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfRaw || destroyed) return false;
				Transform p = _transform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			bool was = activeInHierarchy;
			activeSelfRaw = value;
			Engine.ActiveChanged(this, was);
		}

		internal void ReplaceTransform(Transform t)
		{
			t.go = this;
			t.CopyLocal(_transform);
			t.SetParentRaw(_transform.parent);
			foreach (Transform c in _transform.children.ToArray()) c.SetParentRaw(t);
			_transform.SetParentRaw(null);
			components[0] = t;
			_transform = t;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInParent<T>()
		{
			// Parents are searched even when their GameObject is inactive. Unity, whose
			// includeInactive defaults to false, returns components only from active GameObjects.
			for (Transform t = _transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(_transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list)
		{
			if (!t.gameObject.activeSelf) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform c in t.children) Collect(c, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return _transform;
			if (type == typeof(RectTransform))
			{
				if (!(_transform is RectTransform)) ReplaceTransform(new RectTransform());
				return _transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			FillSerializedDefaults(c, 0);
			if (activeInHierarchy && !Engine.loading) Engine.Awaken(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			if (!Send(methodName, null)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		internal bool Send(string method, object arg)
		{
			bool any = false;
			// This loop has no activeInHierarchy check, so an inactive object still gets the
			// message. Unity sends no messages to inactive objects.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) any |= Engine.Message(c, method, arg == null ? null : new[] { arg });
			}
			return any;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.gameObject.name != path[i]) break;
				}
				if (i < 0) return go;
			}
			return null;
		}
	}
}

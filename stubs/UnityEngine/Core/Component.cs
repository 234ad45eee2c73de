// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke), Coroutine, WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go.activeInHierarchy) Engine.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !destroyed && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.MoveNext();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => { if (!destroyed) Engine.Message(this, methodName); }));
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float wakeTime;
		int readyFrame;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get { return !done && Engine.frame >= readyFrame && Time.time >= wakeTime && (waitFor == null || waitFor.done); }
		}

		/// <summary>Runs the routine up to its next yield; nested routines run inside it.</summary>
		internal void MoveNext()
		{
			waitFor = null;
			while (!done)
			{
				if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
				IEnumerator top = stack.Peek();
				bool more;
				// As in Unity, an exception in a coroutine is logged and ends that coroutine.
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator e) { stack.Push(e); continue; }
				// Every other yielded value waits exactly one frame, null, WaitForFixedUpdate and
				// WaitForEndOfFrame included. Unity resumes WaitForFixedUpdate after a fixed step
				// and WaitForEndOfFrame at the end of the same frame.
				readyFrame = Engine.frame + 1;
				if (y is WaitForSeconds w) wakeTime = Time.time + w.seconds;
				else if (y is Coroutine c) waitFor = c;
				return;
			}
		}
	}
}

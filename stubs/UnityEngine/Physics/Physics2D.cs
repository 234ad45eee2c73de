// Stand-in for the Unity engine: Physics2D, a plain step (moves bodies, reports touching bounds; no collision response) and shape queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		/// <summary>Pairs touching at the last step, with their GameObjects and whether the pair is a trigger.</summary>
		static Dictionary<(Collider2D, Collider2D), (GameObject, GameObject, bool)> contacts = new Dictionary<(Collider2D, Collider2D), (GameObject, GameObject, bool)>();

		/// <summary>The enabled collider holding the origin: the only caller casts along the camera's view, which has no 2D direction.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D(OverlapPoint(origin, ~0));

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (var c in Engine.Live<Collider2D>())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.OverlapPoint(point)) return c;
			return null;
		}

		/// <summary>Called by the core each fixed step after FixedUpdate.</summary>
		internal static void Step()
		{
			foreach (var body in Engine.Live<Rigidbody2D>()) body.Step();
			var cols = new List<Collider2D>();
			foreach (var c in Engine.Live<Collider2D>())
				if (c.enabled) cols.Add(c);
			var bodies = cols.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
			var boxes = cols.ConvertAll(c => c.bounds);
			var now = new Dictionary<(Collider2D, Collider2D), (GameObject, GameObject, bool)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					// Neither side has a body, or both belong to the same body.
					if (bodies[i] == bodies[j] || !Touch(boxes[i], boxes[j])) continue;
					Collider2D a = cols[i], b = cols[j];
					bool trigger = a.isTrigger || b.isTrigger, stay = contacts.Remove((a, b));
					now[(a, b)] = (a.gameObject, b.gameObject, trigger);
					if (trigger)
					{
						string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
						Send(a.gameObject, message, b);
						Send(b.gameObject, message, a);
					}
					else if (!stay)
					{
						Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b, bodies[j]));
						Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a, bodies[i]));
					}
				}
			// What is left stopped touching, or one side was disabled or destroyed.
			foreach (var gone in contacts)
				if (gone.Value.Item3)
				{
					Send(gone.Value.Item1, "OnTriggerExit2D", gone.Key.Item2);
					Send(gone.Value.Item2, "OnTriggerExit2D", gone.Key.Item1);
				}
			contacts = now;
		}

		/// <summary>Forgets the touching pairs, for the engine's clear between runs.</summary>
		internal static void Clear() { contacts.Clear(); }

		static bool Touch(Bounds a, Bounds b) =>
			Math.Abs(a.center.x - b.center.x) <= (a.size.x + b.size.x) / 2 && Math.Abs(a.center.y - b.center.y) <= (a.size.y + b.size.y) / 2;

		static void Send(GameObject go, string message, object arg)
		{
			if (go != null && go.activeInHierarchy) go.Send(message, arg);
		}
	}
}

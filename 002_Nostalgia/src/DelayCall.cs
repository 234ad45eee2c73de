/*
 * Queues parameterless callbacks and runs them once, on the next Update of a single hidden
 * component that persists across scene loads and is created at startup. AddListener can be
 * redirected by overrideAddListener.
 */
using UnityEngine;

namespace Nostalgia
{
	[AddComponentMenu("")]
	public class DelayCall : MonoBehaviour
	{
		public delegate void DelayCallFunction();
		private static event DelayCallFunction _DelayCall;
		private static DelayCall _Instance;

		public delegate void OverrideAddListener(DelayCallFunction function);
		public static OverrideAddListener overrideAddListener;

		public static void AddListener(DelayCallFunction function)
		{
			if (overrideAddListener != null)
			{
				// When an override is set, the function is never added to _DelayCall, so Update
				// will not run it.
				overrideAddListener(function);
			}
			else
			{
				_DelayCall += function;
			}
		}

		[RuntimeInitializeOnLoadMethod]
		public static void Initialize()
		{
			// This guard keeps repeated calls from creating a second host object.
			if (_Instance == null)
			{
				GameObject gameObject = new GameObject("DelayCall", typeof(DelayCall));
				// The object is hidden from the hierarchy, is not saved, and survives scene loads.
				gameObject.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(gameObject);

				_Instance = gameObject.GetComponent<DelayCall>();
			}
		}

		private void Update()
		{
			if (_DelayCall != null)
			{
				// Cleared before invoking, so callbacks added during the call run next frame.
				var delayCall = _DelayCall;
				_DelayCall = null;
				delayCall();
			}
		}
	}
}

// The start's role-playing-game scenes: what a Unity scene file would hold, built in code with only the objects
// that the scripts find, read or wire.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class RpgScenes
{
	/// <summary>Registers every scene of the game and starts it as the Unity player would.</summary>
	public static void Start()
	{
		Register();
		Host.Start("boot", typeof(MapManager).Assembly);
	}

	public static void Register()
	{
		Host.Scene("boot", () => new GameObject("mManager", typeof(mManager)));
		Host.Scene("ManagerSceneTest", Managers);
		Host.Scene("first", First);
		Host.Scene("soundtrack-a", () => Soundtrack("a"));
		Host.Scene("soundtrack-b", () => Soundtrack("b"));
		Host.Scene("ending", Ending);
		Host.Scene("test", Test);
		Enemies();
		for (int n = 0; n < 64; n++)
		{
			int no = n;
			Host.Scene("map" + no, () => Map(no));
		}
	}

	/// <summary>The managers that live through every scene load, with placeholder clips.</summary>
	static void Managers()
	{
		var go = new GameObject("Managers", typeof(FlagManager), typeof(FadeManager));
		AudioManager audio = go.AddComponent<AudioManager>();
		audio.seClips = Clips(Enumerable.Range(0, 50).Select(i => "se" + i).Concat(new[] { "mekuru", "yesno", "serif" }));
		audio.bgmClips = Clips(Enumerable.Range(0, 50).Select(i => "bgm" + i));
		go.GetComponent<FadeManager>().fadeImage = Ui<Image>("FadeImage", go.transform);
		go.GetComponent<FadeManager>().fadeImage.enabled = false;
	}

	/// <summary>Blank one-second clips standing in for the game's music and sounds.</summary>
	public static AudioClip[] Clips(System.Collections.Generic.IEnumerable<string> names)
	{
		return names.Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
	}

	/// <summary>A UI object with a RectTransform under parent (or at the root), holding T.</summary>
	public static T Ui<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>A button whose onClick calls the handler, as a scene wires it.</summary>
	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		Button b = Ui<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>A text object under parent.</summary>
	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Ui<Text>(name, parent);
		t.text = text;
		return t;
	}
}

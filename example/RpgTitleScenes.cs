// The start's title scenes: first (logos, title, menu, save slots) and the sound test.
using UnityEngine;
using UnityEngine.UI;

public static partial class RpgScenes
{
	static void First()
	{
	}

	static void Soundtrack(string side)
	{
	}
}

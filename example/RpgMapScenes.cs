// The start's map scenes (every map<N>) and the ending.
using UnityEngine;
using UnityEngine.UI;

public static partial class RpgScenes
{
	static void Map(int no)
	{
	}
}

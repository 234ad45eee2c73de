// The start's tile map example: its stage scene, built in code.
using UnityEngine;

public static class TileScenes
{
	public static void Start()
	{
	}
}

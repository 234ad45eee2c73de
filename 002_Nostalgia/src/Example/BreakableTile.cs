/*
 * Tile component for breakable tiles, carrying an array of GameObject references set in the
 * inspector.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddTileMenu("Example/Breakable")]
	/// <summary>
	/// 壊れる床の設置物。
	/// </summary>
	public class BreakableTile : TileComponent
	{
		public GameObject[] spawnObjects;
	}
}

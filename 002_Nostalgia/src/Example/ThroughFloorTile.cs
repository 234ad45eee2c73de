/*
 * Empty tile component whose presence selects a cell in ThroughFloorCellManager's filtering.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddTileMenu("Example/ThroughFloor")]
	/// <summary>
	/// 通り抜けられる床の設置物。
	/// </summary>
	public class ThroughFloorTile : TileComponent
	{
	}
}

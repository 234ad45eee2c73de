/*
 * Empty tile component whose presence marks a tile as a trap.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddTileMenu("Example/Trap")]
	/// <summary>
	/// トラップの設置物。
	/// </summary>
	public class TrapTile : TileComponent
	{
	}
}

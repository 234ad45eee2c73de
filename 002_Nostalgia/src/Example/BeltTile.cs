/*
 * Tile component for belt tiles, storing a two-dimensional velocity value per tile.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddTileMenu("Example/Belt")]
	/// <summary>
	/// ベルトの設置物。
	/// </summary>
	public class BeltTile : TileComponent
	{
		public Vector2 velocity;
	}
}

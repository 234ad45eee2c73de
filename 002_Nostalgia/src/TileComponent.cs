using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// Base of the data components that a tile carries; Tile.GetComponent finds them.
	/// </summary>
	public abstract class TileComponent : ScriptableObject
	{
	}
}

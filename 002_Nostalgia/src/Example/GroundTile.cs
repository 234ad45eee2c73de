/*
 * Tile component for ground tiles, carrying a footstep audio clip and one GameObject reference.
 */
using UnityEngine;

namespace Nostalgia.Example
{
	[AddTileMenu("Example/Ground")]
	/// <summary>
	/// 地面の設置物。
	/// </summary>
	public class GroundTile : TileComponent
	{
		// 足音用のオーディオクリップ。
		public AudioClip footStepClip;
		public GameObject spawnObject;
	}
}

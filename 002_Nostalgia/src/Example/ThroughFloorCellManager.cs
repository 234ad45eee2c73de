/*
 * Registers every awakened instance in a static list, and in Start and each LateUpdate rebuilds a
 * list of the attached map's cells whose tile carries a ThroughFloorTile and whose collider is
 * solid. Other code walks the managers by index through managerCount and GetManager, skipping
 * nulls, then reads each manager's filtered cells through cellCount and GetCell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nostalgia.Example
{
	[AddComponentMenu("Nostalgia/Example/ThroughFloorCellManager")]
	[RequireComponent(typeof(Map))]
	/// <summary>
	/// ThroughFloorを扱うセルの管理クラス。
	/// Nostalgiaは設置物のColliderの操作を見られないので、
	/// それをこちらで検知してその情報を提供するためのクラス。
	/// </summary>
	public class ThroughFloorCellManager : MonoBehaviour
	{
		Map _Map;
		List<Cell> _Cells = new List<Cell>();

		static List<ThroughFloorCellManager> _Managers = new List<ThroughFloorCellManager>();

		public static int managerCount{get{return _Managers.Count;}}

		public static ThroughFloorCellManager GetManager(int index)
		{
			var manager = _Managers[index];
			// The index must be below managerCount. An inactive object, a disabled manager or a
			// disabled map yields null, so callers have to check the result.
			if(!manager.gameObject.activeInHierarchy || !manager.enabled || !manager._Map.enabled)
			{
				return null;
			}
			return manager;
		}

		public int cellCount{get{return _Cells.Count;}}

		public Cell GetCell(int index)
		{
			return _Cells[index];
		}

		void Awake()
		{
			_Managers.Add(this);
			_Map = GetComponent<Map>();
		}

		void OnDestroy()
		{
			_Managers.Remove(this);
		}

		void UpdateCells()
		{
			// Rebuilt from scratch each time, so the list reflects the map as of the end of the
			// last frame.
			_Cells.Clear();
			for(int i=0, n=_Map.cellCount; i<n; i++)
			{
				var cell = _Map.GetCell(i);
				var tile = cell.tile;
				if(tile == null)
				{
					continue;
				}
				if(tile.GetComponent<ThroughFloorTile>() == null)
				{
					continue;
				}
				var collider = cell.collider;
				if(collider == null)
				{
					// When the cell has no collider of its own, the map's collider for that cell
					// is tried instead, and its polygon collider is used.
					var mapCollider = cell.map.GetMapCollider(cell);
					if(mapCollider != null)
					{
						collider = mapCollider.polygonCollider;
					}
				}
				// Trigger colliders are skipped, so only cells that physically block are kept.
				if(collider == null || collider.isTrigger)
				{
					continue;
				}
				_Cells.Add(cell);
			}
		}

		void Start()
		{
			UpdateCells();
		}

		void LateUpdate()
		{
			UpdateCells();
		}
	}
}

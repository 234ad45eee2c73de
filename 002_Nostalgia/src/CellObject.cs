using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// A GameObject made for one cell, centred on it, where scripts and the cell's collider live.
	/// </summary>
	[AddComponentMenu("")]
	[DontMove(true)]
	public sealed class CellObject : MonoBehaviour
	{
		[SerializeField]
		private Map _Map;
		[SerializeField]
		private Point2 _Position;

		public Map map
		{
			get { return _Map; }
		}

		/// <summary>
		/// Looked up on the map by position, so it is the current cell.
		/// </summary>
		public Cell cell
		{
			get { return _Map.GetCell(_Position); }
		}

		/// <summary>
		/// Setting it also moves the object to the centre of that cell.
		/// </summary>
		public Point2 position
		{
			get { return _Position; }
			set
			{
				_Position = value;
				transform.localPosition = _Map.MapPointToLocalPoint(value) + new Vector3(0.5f, 0.5f, 0f);
			}
		}

		/// <summary>
		/// Changes the tile of the cell, keeping its parts and this object.
		/// </summary>
		public void SetTile(Tile tile)
		{
			var cell = this.cell;
			SetTile(tile, cell.partsID, cell.tilePos);
		}

		public void SetTile(Tile tile, int partsID, Point2 tilePos)
		{
			_Map.PutTile(_Position, tile, partsID, tilePos, false, true, true);
		}

		public static CellObject Create(Map map, Point2 position)
		{
			GameObject gameObject = new GameObject("CellObject " + position, typeof(CellObject));
			gameObject.transform.SetParent(map.transform, false);
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			gameObject.layer = map.gameObject.layer;

			CellObject cellObject = gameObject.GetComponent<CellObject>();
			cellObject._Map = map;
			cellObject.position = position;
			gameObject.transform.hideFlags |= HideFlags.NotEditable;
			cellObject.hideFlags |= HideFlags.NotEditable;

			ComponentUtility.RegisterCreatedObjectUndo(gameObject, "Create CellObject");

			return cellObject;
		}

		public void Destroy()
		{
			ComponentUtility.Destroy(gameObject);
		}
	}
}

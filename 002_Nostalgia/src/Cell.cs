using System;
using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// One placed tile of a map: its tile, the parts of its four quarters, the 16 corner colours
	/// and the collider and object that belong to it.
	/// </summary>
	[Serializable]
	public class Cell
	{
		public Map map;
		public Point2 position;
		public Tile tile;
		/// <summary>
		/// Index of the tile in its tile set, used when the tile reference is lost.
		/// </summary>
		public int tileIDObsolete;
		/// <summary>
		/// The sub-cell of a Rectangle tile.
		/// </summary>
		public Point2 tilePos;
		/// <summary>
		/// The part index (0..4) of each quarter, three bits a quarter.
		/// </summary>
		public int partsID;
		public Collider2D collider;
		public CellObject cellObject;

		/// <summary>
		/// Four corners (top-left, top-right, bottom-left, bottom-right) for each of the four
		/// quarters, at (y * 2 + x) * 4 + corner.
		/// </summary>
		[SerializeField]
		private Color[] _VertexColors = NewVertexColors();

		/// <summary>
		/// For deserialization, so the field initializers run.
		/// </summary>
		private Cell()
		{
		}

		public Cell(Map map, Point2 position, Tile tile)
		{
			this.map = map;
			this.position = position;
			this.tile = tile;
			tileIDObsolete = (tile != null ? tile.tileSet.IndexOfTile(tile) : 0);
		}

		/// <summary>
		/// Copies source into map. The collider is not copied; a cell object is made anew.
		/// </summary>
		public Cell(Map map, Cell source)
		{
			this.map = map;
			position = source.position;
			tile = source.tile;
			tileIDObsolete = source.tileIDObsolete;
			tilePos = source.tilePos;
			partsID = source.partsID;
			_VertexColors = (Color[])source._VertexColors.Clone();
			if (source.cellObject != null)
			{
				cellObject = CellObject.Create(map, position);
			}
		}

		private static Color[] NewVertexColors()
		{
			var colors = new Color[16];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = Color.white;
			}
			return colors;
		}

		/// <summary>
		/// Called before the cell is removed. Its position, object and collider stay readable,
		/// since the caller destroys those itself; the cell owns nothing else.
		/// </summary>
		public void Destroy()
		{
		}

		/// <summary>
		/// x is the quarter column (0 left), y the quarter row (0 top).
		/// </summary>
		public int GetPartsIndex(int x, int y)
		{
			return (partsID >> (3 * (y * 2 + x))) & 7;
		}

		public void SetPartsIndex(int x, int y, int index)
		{
			int shift = 3 * (y * 2 + x);
			partsID = (partsID & ~(7 << shift)) | (index << shift);
		}

		public Color GetVertexColor(int x, int y, int corner)
		{
			return _VertexColors[(y * 2 + x) * 4 + corner];
		}

		public void SetVertexColor(int x, int y, int corner, Color color)
		{
			_VertexColors[(y * 2 + x) * 4 + corner] = color;
		}

		/// <summary>
		/// True when the cell can be drawn as one whole quad: all 16 colours are equal and, for an
		/// auto tile, all four quarters use the same part, which is combineIndex.
		/// </summary>
		public bool CheckCombineMesh(Tile.Type type, out int combineIndex, out Color combineColor)
		{
			combineIndex = 0;
			combineColor = _VertexColors[0];
			for (int i = 1; i < _VertexColors.Length; i++)
			{
				if (_VertexColors[i] != combineColor)
				{
					return false;
				}
			}
			if (type == Tile.Type.AutoTile)
			{
				combineIndex = GetPartsIndex(0, 0);
				for (int i = 1; i < 4; i++)
				{
					if (GetPartsIndex(i % 2, i / 2) != combineIndex)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}

using System;
using System.Collections.Generic;

namespace Nostalgia
{
	/// <summary>
	/// A saved rectangle of cells that can be put again elsewhere on the map.
	/// </summary>
	[Serializable]
	public class Stamp
	{
		[Serializable]
		public class Cell
		{
			/// <summary>
			/// Relative to the stamp's lower-left corner.
			/// </summary>
			public Point2 position;
			public Tile tile;
			public Point2 tilePos;
			public int partsID;
		}

		public Map map;
		public int width;
		public int height;
		public List<Cell> cells = new List<Cell>();

		public Stamp()
		{
		}

		/// <summary>
		/// A deep copy of source that belongs to map.
		/// </summary>
		public Stamp(Map map, Stamp source)
		{
			this.map = map;
			width = source.width;
			height = source.height;
			int count = source.cells.Count;
			for (int i = 0; i < count; i++)
			{
				var sourceCell = source.cells[i];
				var cell = new Cell();
				cell.position = sourceCell.position;
				cell.tile = sourceCell.tile;
				cell.tilePos = sourceCell.tilePos;
				cell.partsID = sourceCell.partsID;
				cells.Add(cell);
			}
		}
	}
}

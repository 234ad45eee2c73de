using System.Collections.Generic;

namespace Nostalgia
{
	/// <summary>
	/// Removes the added cells over time, skipping those no longer on the map.
	/// </summary>
	public sealed class RemoveTileAsync : Async
	{
		private bool _AutoTiling;
		private List<Cell> _Cells = new List<Cell>();

		public RemoveTileAsync(Map map, bool autoTiling, string name, string undoName) : base(map, name, undoName)
		{
			_AutoTiling = autoTiling;
		}

		public void Add(Cell cell)
		{
			_Cells.Add(cell);
		}

		protected override int count
		{
			get { return _Cells.Count; }
		}

		protected override void Step(int index)
		{
			var cell = _Cells[index];
			if (map.GetCell(cell.position) == cell)
			{
				map.RemoveTile(cell, _AutoTiling);
			}
		}
	}
}

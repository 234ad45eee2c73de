using System.Collections.Generic;

namespace Nostalgia
{
	/// <summary>
	/// Updates the colliders of the added cells over time, then repaints, like Map.Refresh.
	/// </summary>
	public sealed class RefreshAsync : Async
	{
		private List<Cell> _Cells = new List<Cell>();

		public RefreshAsync(Map map, string name, string undoName) : base(map, name, undoName)
		{
		}

		public void AddCell(Cell cell)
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
				map.UpdateCollider(cell);
			}
		}

		protected override void End()
		{
			map.SetDirty(true);
		}
	}
}

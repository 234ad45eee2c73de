using System.Collections.Generic;

namespace Nostalgia
{
	/// <summary>
	/// Puts one tile at each added position over time, like FillTile and BucketTile; with
	/// autoTiling the parts are computed once at the end.
	/// </summary>
	public sealed class PutTileAsync : Async
	{
		private Tile _Tile;
		private int _PartsID;
		private bool _AutoTiling;
		private bool _IsCreateCellObject;
		private List<Point2> _Positions = new List<Point2>();
		private List<Point2> _TilePositions = new List<Point2>();

		public PutTileAsync(Map map, Tile tile, int partsID, bool autoTiling, bool isCreateCellObject, string name, string undoName) : base(map, name, undoName)
		{
			_Tile = tile;
			_PartsID = partsID;
			_AutoTiling = autoTiling;
			_IsCreateCellObject = isCreateCellObject;
		}

		/// <summary>
		/// pos must lie inside the map.
		/// </summary>
		public void Add(Point2 pos, Point2 tilePos)
		{
			_Positions.Add(pos);
			_TilePositions.Add(tilePos);
		}

		protected override int count
		{
			get { return _Positions.Count; }
		}

		protected override void Step(int index)
		{
			map.PutTile(_Positions[index], _Tile, _PartsID, _TilePositions[index], false, !_AutoTiling, _IsCreateCellObject);
		}

		protected override void End()
		{
			if (_AutoTiling)
			{
				map.UpdateAutoTiles(new HashSet<Point2>(_Positions));
			}
		}
	}
}

using System;

namespace Nostalgia
{
	/// <summary>
	/// The menu path under which a TileComponent is offered for adding to a tile.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class AddTileMenuAttribute : Attribute
	{
		public AddTileMenuAttribute(string menuName)
		{
		}
	}
}

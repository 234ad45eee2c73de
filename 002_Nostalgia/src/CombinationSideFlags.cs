using System;

namespace Nostalgia
{
	/// <summary>
	/// The neighbours a tile joins with when auto-tiling.
	/// </summary>
	[Flags]
	public enum CombinationSideFlags
	{
		Up = 1 << 0,
		Down = 1 << 1,
		Left = 1 << 2,
		Right = 1 << 3,
		LeftUp = 1 << 4,
		LeftDown = 1 << 5,
		RightUp = 1 << 6,
		RightDown = 1 << 7,
		All = Up | Down | Left | Right | LeftUp | LeftDown | RightUp | RightDown,
	}
}

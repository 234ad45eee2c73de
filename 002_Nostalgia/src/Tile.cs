using System.Collections.Generic;
using UnityEngine;

namespace Nostalgia
{
	/// <summary>
	/// One tile of a TileSet: where its image lies in the atlas, how it joins its neighbours, its
	/// collider and its components.
	/// </summary>
	public sealed class Tile : ScriptableObject
	{
		public enum Type
		{
			/// <summary>
			/// One image; the parts of a cell are ignored.
			/// </summary>
			Normal,
			/// <summary>
			/// Five parts side by side, each a whole tile wide; each quarter of a cell shows the
			/// matching quarter of its part.
			/// </summary>
			AutoTile,
			/// <summary>
			/// An image of width by height cells; a cell shows the one at its tilePos.
			/// </summary>
			Rectangle,
		}

		/// <summary>
		/// Set by TileSet through reflection when it creates the tile.
		/// </summary>
		[SerializeField]
		private TileSet _TileSet;

		public Type type;

		/// <summary>
		/// Top-left corner of the tile's image in the texture, in pixels.
		/// </summary>
		public Vector2 position;

		/// <summary>
		/// Width and height of one cell in the texture, in pixels.
		/// </summary>
		public int size = 16;

		/// <summary>
		/// Size of a Rectangle tile in cells.
		/// </summary>
		public int width = 1;
		public int height = 1;

		/// <summary>
		/// Number of animation frames, laid side by side every GetPartsWidth pixels.
		/// </summary>
		public int animation;
		public float animationFrameRate;

		public Color color = Color.white;

		public TileColliderBase tileCollider;

		public CombinationSideFlags combinationSideFlags = CombinationSideFlags.All;

		public List<TileComponent> components = new List<TileComponent>();

		public TileSet tileSet
		{
			get { return _TileSet; }
		}

		/// <summary>
		/// Whether other joins this tile when auto-tiling; an empty cell never does.
		/// </summary>
		public bool IsCombinationTile(Tile other)
		{
			return other == this;
		}

		/// <summary>
		/// Top-left pixel of the quarter (x, y) of part index, with y 0 the top row. For a whole
		/// tile x and y are 0.
		/// </summary>
		public Vector2 IndexToPos(int index, int x, int y, Point2 tilePos)
		{
			var pos = position + new Vector2(x, y) * (size * 0.5f);
			if (type == Type.AutoTile)
			{
				pos.x += index * size;
			}
			else if (type == Type.Rectangle)
			{
				pos += new Vector2(tilePos.x, tilePos.y) * size;
			}
			return pos;
		}

		/// <summary>
		/// Width in pixels of all the parts of one animation frame.
		/// </summary>
		public int GetPartsWidth()
		{
			switch (type)
			{
				case Type.AutoTile:
					return size * 5;
				case Type.Rectangle:
					return size * width;
			}
			return size;
		}

		public T GetComponent<T>() where T : TileComponent
		{
			int count = components.Count;
			for (int i = 0; i < count; i++)
			{
				var component = components[i] as T;
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}
	}
}

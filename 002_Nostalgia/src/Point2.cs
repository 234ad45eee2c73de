using System;

namespace Nostalgia
{
	/// <summary>
	/// An integer cell position on a map grid.
	/// </summary>
	[Serializable]
	public struct Point2 : IEquatable<Point2>
	{
		public int x;
		public int y;

		public Point2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Point2 zero
		{
			get { return new Point2(0, 0); }
		}

		/// <summary>
		/// Half-open test: x &lt;= this.x &lt; x + width and y &lt;= this.y &lt; y + height.
		/// </summary>
		public bool IsInsideRect(int x, int y, int width, int height)
		{
			return x <= this.x && this.x < x + width && y <= this.y && this.y < y + height;
		}

		public static Point2 operator +(Point2 a, Point2 b)
		{
			return new Point2(a.x + b.x, a.y + b.y);
		}

		public static Point2 operator -(Point2 a, Point2 b)
		{
			return new Point2(a.x - b.x, a.y - b.y);
		}

		public static Point2 operator -(Point2 a)
		{
			return new Point2(-a.x, -a.y);
		}

		/// <summary>
		/// Integer division of each component, truncating toward zero.
		/// </summary>
		public static Point2 operator /(Point2 a, int d)
		{
			return new Point2(a.x / d, a.y / d);
		}

		public static bool operator ==(Point2 a, Point2 b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Point2 a, Point2 b)
		{
			return !(a == b);
		}

		public bool Equals(Point2 other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Point2 && this == (Point2)obj;
		}

		public override int GetHashCode()
		{
			return x * 73856093 ^ y * 19349663;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}
}

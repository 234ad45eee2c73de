using System;

namespace Nostalgia
{
	// Used when placing objects in a editor window
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class DontMoveAttribute : Attribute
	{
		/// <summary>
		/// When true, the marked component's GameObject is not to be moved.
		/// </summary>
		public bool dontMoveGameObject;

		public DontMoveAttribute(bool dontMoveGameObject)
		{
			this.dontMoveGameObject = dontMoveGameObject;
		}
	}
}

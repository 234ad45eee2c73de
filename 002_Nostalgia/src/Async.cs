using System;
using System.Collections;

namespace Nostalgia
{
	/// <summary>
	/// A map operation done a batch of items at a time. Each MoveNext does one batch and returns
	/// false once all items and the final step are done, so a coroutine can run it a batch a frame
	/// (StartCoroutine(async) or yield return async).
	/// </summary>
	public abstract class Async : IEnumerator
	{
		/// <summary>
		/// Items done per MoveNext.
		/// </summary>
		public const int stepCount = 64;

		protected readonly Map map;

		private int _Index;
		private bool _Done;

		/// <summary>
		/// name and undoName label the operation in the editor, which is absent here.
		/// </summary>
		protected Async(Map map, string name, string undoName)
		{
			this.map = map;
		}

		protected abstract int count { get; }

		protected abstract void Step(int index);

		/// <summary>
		/// Runs once after the last item.
		/// </summary>
		protected virtual void End()
		{
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			if (_Done)
			{
				return false;
			}
			int end = Math.Min(_Index + stepCount, count);
			while (_Index < end)
			{
				Step(_Index++);
			}
			if (_Index < count)
			{
				return true;
			}
			End();
			_Done = true;
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}
}

// Stand-in for the Unity engine: GUI, only as the container of Scope.
using System;

namespace UnityEngine
{
    public class GUI
    {
        /// <summary>Calls CloseScope once, on the first Dispose.</summary>
        public abstract class Scope : IDisposable
        {
            bool _Disposed;

            protected abstract void CloseScope();

            public void Dispose()
            {
                if (_Disposed) return;
                _Disposed = true;
                CloseScope();
            }
        }
    }
}

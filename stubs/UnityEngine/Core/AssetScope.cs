// Stand-in only (no Unity counterpart): while one is open, every new GameObject is an asset (a prefab), so it gets no messages.
using System;

namespace UnityEngine
{
    public sealed class AssetScope : IDisposable
    {
        static int s_Depth;
        bool m_Disposed;

        public AssetScope()
        {
            s_Depth++;
        }

        public static bool Active { get { return s_Depth > 0; } }

        public void Dispose()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
            s_Depth--;
        }
    }
}

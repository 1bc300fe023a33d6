// Stand-in for UnityEngine.AsyncOperation (Unity engine): progress of a background operation (scene load); yieldable.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } internal set { m_Progress = value; } }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; }

        // Raised when the operation finishes; a handler added after that is called at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                    value(this);
                else
                    m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (m_IsDone)
                return;
            m_IsDone = true;
            m_Progress = 1f;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers != null)
            {
                try { handlers(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

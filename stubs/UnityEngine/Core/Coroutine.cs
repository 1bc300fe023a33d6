// Stand-in for UnityEngine.Coroutine (Unity engine): handle of a running coroutine; yielding it waits until it finishes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal bool m_Stopped;
        internal bool m_Running;

        // What the coroutine waits for.
        internal int m_WaitKind;
        internal float m_WaitUntil;
        internal int m_WaitFrame;
        internal object m_WaitObject;

        internal Coroutine()
        {
        }
    }
}

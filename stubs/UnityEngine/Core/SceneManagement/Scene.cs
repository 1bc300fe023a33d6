// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a loaded scene (name, build index, root objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle { get { return m_Handle; } }

        public string name { get { return SceneManager.NameOf(m_Handle); } }

        public int buildIndex { get { return SceneManager.BuildIndexOf(m_Handle); } }

        public bool isLoaded { get { return SceneManager.IsLoaded(m_Handle); } }

        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid()
        {
            return m_Handle != 0;
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsAsset && go.m_SceneHandle == m_Handle)
                    result.Add(go);
            }
            return result.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }
}

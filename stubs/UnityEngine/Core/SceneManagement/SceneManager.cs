// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scenes are builders the host registers; loads happen at frame end.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity can also load by build index and has SetActiveScene, GetSceneByName and
    /// UnloadSceneAsync. Here scenes are loaded by name only.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;

        sealed class SceneInfo
        {
            public string name;
        }

        sealed class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public int frame;
        }

        static readonly List<KeyValuePair<string, Action>> s_Builders = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static int s_NextHandle = 2;
        static int s_ActiveHandle = 1;
        static int s_BuildingHandle;

        static SceneManager()
        {
            InitScenes();
        }

        static void InitScenes()
        {
            s_Scenes.Clear();
            // Before any load, the active scene is handle 1 with an empty name. Unity instead
            // starts with the scene at build index 0 already loaded.
            s_Scenes[1] = new SceneInfo { name = "" };
            s_Scenes[DontDestroyOnLoadHandle] = new SceneInfo { name = "DontDestroyOnLoad" };
            s_NextHandle = 2;
            s_ActiveHandle = 1;
            s_BuildingHandle = 0;
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Stand-in only: the host's builder for a scene; registration order gives the build index.
        public static void Register(string sceneName, Action build)
        {
            // A name registered again keeps its first index, so the build order never shifts; only
            // its builder is replaced.
            for (int i = 0; i < s_Builders.Count; i++)
            {
                if (s_Builders[i].Key == sceneName)
                {
                    s_Builders[i] = new KeyValuePair<string, Action>(sceneName, build);
                    return;
                }
            }
            s_Builders.Add(new KeyValuePair<string, Action>(sceneName, build));
        }

        // Where new GameObjects go: the scene being built, else the active scene.
        internal static int ActiveHandle { get { return s_BuildingHandle != 0 ? s_BuildingHandle : s_ActiveHandle; } }

        internal static Scene SceneFromHandle(int handle)
        {
            return new Scene(handle);
        }

        internal static string NameOf(int handle)
        {
            SceneInfo info;
            return s_Scenes.TryGetValue(handle, out info) ? info.name : null;
        }


        public static Scene GetActiveScene()
        {
            return new Scene(s_ActiveHandle);
        }

        static int IndexOf(string name)
        {
            for (int i = 0; i < s_Builders.Count; i++)
                if (s_Builders[i].Key == name)
                    return i;
            return -1;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (IndexOf(sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_Pending.Add(new PendingLoad { name = sceneName, mode = mode, frame = Time.frameCount });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (IndexOf(sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { name = sceneName, mode = mode, op = op, frame = Time.frameCount });
            return op;
        }

        // End of frame: the loads asked for so far (an async one only on a later frame than it was asked in).
        internal static void ProcessPendingLoads()
        {
            if (s_Pending.Count == 0)
                return;
            PendingLoad[] batch = s_Pending.ToArray();
            foreach (PendingLoad p in batch)
            {
                if (p.op != null)
                {
                    if (Time.frameCount <= p.frame)
                        break;
                }
                s_Pending.Remove(p);
                DoLoad(p.name, p.mode);
                if (p.op != null)
                    p.op.Complete();
            }
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            int index = IndexOf(name);
            if (index < 0)
                return;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.s_All.ToArray())
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsAsset && go.m_SceneHandle != DontDestroyOnLoadHandle)
                        EngineLoop.DestroyNow(go);
                }
            }
            int handle = s_NextHandle++;
            s_Scenes[handle] = new SceneInfo { name = name };
            if (mode == LoadSceneMode.Single)
            {
                s_ActiveHandle = handle;
                Time.s_LevelLoadTime = Time.s_Time;
            }
            int previousBuilding = s_BuildingHandle;
            s_BuildingHandle = handle;
            EngineLoop.BeginDefer();
            try
            {
                Action build = s_Builders[index].Value;
                if (build != null)
                    build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_BuildingHandle = previousBuilding;
                EngineLoop.EndDefer();
            }
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (Action<Scene, LoadSceneMode> h in handlers.GetInvocationList())
                {
                    try { h(new Scene(handle), mode); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
            InitScenes();
        }
    }
}

// Stand-in for the game engine's SceneManager: the project holds no scene contents, so a loaded scene is empty. As in the
// engine, the load happens at the end of the frame: the objects not kept across loads go, then OnLevelWasLoaded is sent.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        private static readonly List<string> s_Names = new List<string> { "Main" };
        private static Scene s_Active = new Scene("Main", 0);
        private static readonly List<KeyValuePair<Scene, AsyncOperation>> s_Pending = new List<KeyValuePair<Scene, AsyncOperation>>();
        private static readonly List<LoadSceneMode> s_Modes = new List<LoadSceneMode>();

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        /// <summary>
        /// An unknown name is added with the next build index and loads as an empty scene, where
        /// Unity logs an error and loads nothing for a scene missing from the build settings.
        /// </summary>
        private static Scene ByName(string name)
        {
            if (!s_Names.Contains(name))
            {
                s_Names.Add(name);
            }
            return new Scene(name, s_Names.IndexOf(name));
        }

        private static Scene ByIndex(int index)
        {
            // An index past the known names gives a scene named "Scene" plus the index, where
            // Unity logs an error for an index outside the build settings.
            return new Scene(index < s_Names.Count ? s_Names[index] : "Scene" + index, index);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Schedule(ByName(sceneName), mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Schedule(ByIndex(sceneBuildIndex), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Schedule(ByName(sceneName), mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Schedule(ByIndex(sceneBuildIndex), mode);
        }

        private static AsyncOperation Schedule(Scene scene, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation { m_Done = false };
            s_Pending.Add(new KeyValuePair<Scene, AsyncOperation>(scene, op));
            s_Modes.Add(mode);
            return op;
        }

        internal static void FinishPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                Scene scene = s_Pending[0].Key;
                AsyncOperation op = s_Pending[0].Value;
                LoadSceneMode mode = s_Modes[0];
                s_Pending.RemoveAt(0);
                s_Modes.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in GameObject.s_All.ToArray())
                    {
                        if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
                        {
                            Object.DestroyImmediate(go);
                        }
                    }
                    s_Active = scene;
                }
                op.m_Done = true;
                FrameLoop.SendToAll("OnLevelWasLoaded", scene.buildIndex);
            }
        }
    }

    public struct Scene
    {
        private readonly string m_Name;
        private readonly int m_BuildIndex;

        internal Scene(string name, int buildIndex)
        {
            m_Name = name;
            m_BuildIndex = buildIndex;
        }

        public string name
        {
            get { return m_Name; }
        }

        public int buildIndex
        {
            get { return m_BuildIndex; }
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}

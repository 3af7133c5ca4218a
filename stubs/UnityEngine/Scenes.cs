// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host's builder for a scene
// name runs in place of the scene file. LoadScene switches at the end of the frame;
// LoadSceneAsync climbs to 0.9 and holds there while allowSceneActivation is false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static string pending;
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static void LoadScene(int sceneBuildIndex) { pending = Host.sceneList[sceneBuildIndex]; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loads.Add(op);
            return op;
        }

        internal static void update()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    // Progress rises a fixed 0.1 per update call, capped at 0.9, rather than
                    // following real loading work.
                    op.progress = Mathf.Min(0.9f, op.progress + 0.1f);
                }
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    load(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pending != null)
            {
                string name = pending;
                pending = null;
                load(name);
            }
        }

        internal static void load(string name)
        {
            active = new Scene { name = name, buildIndex = Host.sceneList.IndexOf(name) };
            Action builder;
            Host.builders.TryGetValue(name, out builder);
            Engine.loadScene(builder);
        }

        internal static void reset()
        {
            pending = null;
            loads.Clear();
            active = new Scene();
        }
    }
}

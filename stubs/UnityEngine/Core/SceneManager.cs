// Stand-in for UnityEngine.SceneManagement (Unity engine): a build list of named scene setups given by the host; loading replaces the scene.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int build_index) { this.name = name; buildIndex = build_index; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static (string name, Action setup)[] buildList = new (string, Action)[0];
        static Scene active = new Scene(null, -1);
        static int pending = -1;
        static bool loading;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static void SetBuildList(params (string name, Action setup)[] scenes) => buildList = scenes;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string scene_name)
        {
            int index = Array.FindIndex(buildList, s => s.name == scene_name);
            if (index < 0) { Debug.LogError($"Scene '{scene_name}' couldn't be loaded because it has not been added to the build list"); return; }
            LoadScene(index);
        }
        public static void LoadScene(int scene_build_index)
        {
            if (scene_build_index < 0 || scene_build_index >= buildList.Length) { Debug.LogError($"Scene with build index {scene_build_index} couldn't be loaded"); return; }
            // Outside a frame the load runs at once and returns with the new scene already set up;
            // Unity's LoadScene always finishes loading in the next frame.
            if (Engine.inFrame || loading) pending = scene_build_index;
            else Load(scene_build_index);
        }

        internal static void RunPending()
        {
            int index = pending;
            pending = -1;
            if (index >= 0) Load(index);
        }

        static void Load(int index)
        {
            Scene old = active;
            loading = true;
            try
            {
                foreach (GameObject go in Engine.liveObjects.ToArray())
                    if (!go.dead && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
                Engine.Compact();
                active = new Scene(buildList[index].name, index);
                buildList[index].setup?.Invoke();
                activeSceneChanged?.Invoke(old, active);
            }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = false; }
        }

        internal static void Reset() { active = new Scene(null, -1); pending = -1; loading = false; }
    }
}

// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): a scene is the
// builder the host registered under its name.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the named scene, then sends
        /// OnLevelWasLoaded with the scene's index (the order the host registered it in).
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            int index = EngineHost.sceneNames.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
            }
            EngineHost.sceneBuilders[index]();
            Engine.Broadcast("OnLevelWasLoaded", index);
        }
    }
}

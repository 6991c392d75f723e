// A plain stand-in for the Unity engine: the host names the build's scenes and lays out each one loaded.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
    public int buildIndex;
}

public static class SceneManager
{
    public static string[] buildScenes = { };
    public static event Action<Scene> sceneLoaded;
    static Scene active;

    public static Scene GetActiveScene() => active;
    public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(buildScenes, sceneName));

    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.objects.ForEach(o => o.destroyed = true);
        Engine.objects.Clear();
        active = new Scene { name = buildScenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
        Console.WriteLine("scene " + active.name + " loaded");
        sceneLoaded?.Invoke(active);
    }
}

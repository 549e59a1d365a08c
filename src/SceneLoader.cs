using UnityEngine.SceneManagement;

/// <summary>
/// Loads and unloads the screens, each a scene added on top of the ones already loaded.
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
    public void LoadSceneAdditive(string scenePath)
    {
        SceneManager.LoadScene(scenePath, LoadSceneMode.Additive);
    }

    public void UnloadScene(string scenePath)
    {
        SceneManager.UnloadSceneAsync(scenePath);
    }
}

/*
 * Loads scenes by name at once, with no fade, in the shared LoadSceneMode.
 */
using UnityEngine.SceneManagement;

public static class SceneFader
{
    public static LoadSceneMode LoadSceneMode = LoadSceneMode.Single;

    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name, LoadSceneMode);
    }
}

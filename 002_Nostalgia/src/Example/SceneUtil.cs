/*
 * Wraps Unity's SceneManager to read the active scene's name and load a scene by name.
 */
using UnityEngine.SceneManagement;

namespace Nostalgia.Example {
  /// <summary>
  /// Scene loading by name.
  /// </summary>
  public static class SceneUtil {
    public static string activeSceneName {
      get { return SceneManager.GetActiveScene().name; }
    }

    public static void LoadScene(string name) {
      // Loads in single mode, so every scene now loaded is unloaded.
      SceneManager.LoadScene(name);
    }
  }
}

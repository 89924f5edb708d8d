/*
 * Loads the build-settings scene after the one that was active at Awake, wrapping to scene 0 after
 * the last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour {
    /// <summary>
    /// Read once in Awake, so later scene changes without reloading this object are not reflected.
    /// </summary>
    int curScene;

	void Awake () 
    {
        curScene = SceneManager.GetActiveScene().buildIndex;
	}

    public void NextScene()
    {
        // Example: with 4 scenes in the build, index 3 wraps to 0.
        if (curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
        {
            SceneManager.LoadScene(curScene + 1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }
}

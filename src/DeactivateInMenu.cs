/*
 * Hides its GameObject on Awake when the active scene's build index is 0 or 1, so the object stays
 * active only in later scenes.
 */
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeactivateInMenu : MonoBehaviour 
{
    // Use this for initialization
    private void Awake () 
    {
        var currentScene = SceneManager.GetActiveScene().buildIndex;
        if (currentScene < 2)
        {
            gameObject.SetActive(false);
        }
    }
}

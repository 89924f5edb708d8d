/*
 * Shows or hides this button according to SocialLinksState.Youtube and opens the configured
 * YouTube link.
 */
using UnityEngine;

public class YouTubeButton : MonoBehaviour
{
    private void Awake()
    {
        // Subscribing in Awake rather than OnEnable lets a reset show the button again while it is
        // hidden.
        SocialLinksState.OnResetYoutube += OnReset;
    }

    private void OnEnable()
    {
        OnReset(SocialLinksState.Youtube);
    }

    private void OnReset(bool state)
    {
        gameObject.SetActive(state);
    }

    public void OpenUrlYouTube()
    {
        Application.OpenURL(GameConfig.Data.Struct.youtube);
    }

    private void OnDestroy()
    {
        SocialLinksState.OnResetYoutube -= OnReset;
    }
}

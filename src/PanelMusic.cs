/*
 * Serializable pairing of a menu state with an audio clip.
 */
using UnityEngine;

[System.Serializable]
public struct PanelMusic
{
    public MenuState state;
    public AudioClip clip;
}

/*
 * Serializable pairing of a sound type with an audio clip.
 */
using UnityEngine;

[System.Serializable]
public struct Sounds
{
    public SoundType type;
    public AudioClip clip;
}

/*
 * Serializable pairing of a prize type with a particle system and a time the inspector limits to
 * 0–5.
 */
using UnityEngine;

[System.Serializable]
public struct BonusEffect
{
    public PrizeType type;
    public ParticleSystem particle;
    [Range(0, 5)]
    public float time;
}

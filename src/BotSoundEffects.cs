/*
 * Plays death and hit sounds through SoundManager on this object's own AudioSource. Without an
 * AudioSource, Awake subscribes to nothing. Otherwise it listens to vCharacter's death event, or
 * to EnemyBot's only when there is no vCharacter, plus the melee manager's damage-hit event. Death
 * removes all of these subscriptions, so later hits stay silent.
 */
using Invector.CharacterController;
using UnityEngine;

public class BotSoundEffects : MonoBehaviour
{
    private AudioSource audioSource;
    public SoundType DeathSoundType = SoundType.BOT_DEATH;
    public SoundType HitSoundType = SoundType.BOT_HIT;
    vCharacter character;
    EnemyBot enemyBot;
    vMeleeManager meleeManager;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource)
        {
            character = GetComponent<vCharacter>();
            if (character)
            {
                character.onDead.AddListener(BotDeath);
            }
            else
            {
                enemyBot = GetComponent<EnemyBot>();
                if (enemyBot)
                {
                    enemyBot.onDead += BotDeath;
                }
            }

            meleeManager = GetComponent<vMeleeManager>();
            if (meleeManager)
            {
                meleeManager.onDamageHit.AddListener(BotHit);
            }
        }
    }

    private void BotDeath(GameObject obj)
    {
        // Both the source and the SoundManager singleton are checked, so a scene without a
        // SoundManager plays nothing instead of throwing.
        if (audioSource && SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(DeathSoundType, ref audioSource);
        }

        // Unsubscribing here keeps a repeated death event from replaying the death sound and stops
        // hit sounds on the dead bot.
        if (character)
        {
            character.onDead.RemoveListener(BotDeath);
        }

        if (enemyBot)
        {
            enemyBot.onDead -= BotDeath;
        }
        if (meleeManager)
        {
            meleeManager.onDamageHit.RemoveListener(BotHit);
        }
    }

    private void BotHit(vHitInfo info)
    {
        if (audioSource && SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(HitSoundType, ref audioSource);
        }
    }
}

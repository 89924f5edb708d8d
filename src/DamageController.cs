/*
 * Turns player hits on bots into alerts for nearby characters. AddBot subscribes ReceiveDamage to
 * a bot's damage event. On a hit whose sender carries a vThirdPersonController, every live
 * v_AIController within radius of the receiver targets the sender, and every live Pupil gets
 * RunToPoint. Such a hit also adds one kill point, but only while the count is zero.
 * PrizesIntervals is a plain holder for a prize type and its chance bounds.
 */
using System;
using Invector;
using Invector.CharacterController;
using UnityEngine;

public class PrizesIntervals
{
    public PrizeType type;
    public float     minChance;
    public float     maxChance;

    public PrizesIntervals(PrizeType t, float min, float max)
    {
        type = t;
        minChance = min;
        maxChance = max;
    }
}

public class DamageController : MonoBehaviour
{
    [Range(2.0f, 25)]       
    public float                                    radius          = 5.0f;

    public static DamageController Instance { get; private set; }
    
    private void Awake()
    {
        // The first DamageController is kept; any later one destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
    }
    
    public void AddBot(v_AIMotor motor)
    {
        if (motor)
        {
            motor.onReceiveDamage.AddListener(ReceiveDamage);
        }
    }

    private void ReceiveDamage(vDamage damage)
    {
        // Only hits sent by the player count; damage with no sender is not the player's.
        if (damage != null && damage.receiver && damage.sender && damage.sender.GetComponent<vThirdPersonController>())
        {
            // A point is added only while Points is zero, so hits can lift the count to one but
            // never higher.
            if (KillPointsController.Instance && KillPointsController.Instance.Points == 0)
            {
                KillPointsController.Instance.AddPoints(1);
            }
            
            // OverlapSphere returns colliders rather than characters, so a character with several
            // colliders in range is handled once for each of them.
            Collider[] colliders = Physics.OverlapSphere(damage.receiver.position, radius);
            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    // search bots
                    v_AIController bot = colliders[i].GetComponent<v_AIController>();
                    if (bot && !bot.isDead)
                    {
                        bot.SetTarget(damage.sender);
                    }
                    
                    Pupil pupil = colliders[i].GetComponent<Pupil>();
                    if (pupil && !pupil.isDead)
                    {
                        pupil.RunToPoint(damage);
                    }
                }
            }
        }
    }
}

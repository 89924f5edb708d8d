using Invector.CharacterController;
using UnityEngine;

/* Health boost modifies current health
 * 
 */
[CreateAssetMenu(fileName = "HealthBoost", menuName = "Create new <HEALTH> BOOST", order = 1011)]
public class HealthBoost : Boost
{
    /// <summary>
    /// Filled from the game controller on first use; if none exists it stays null and Init changes
    /// nothing.
    /// </summary>
    vThirdPersonController tpc = null; //this guy

    /// <summary>
    /// Kept from Init so DeactivateBoost can undo the change; DeactivateBoost overwrites it, so it
    /// is valid for one undo per Init.
    /// </summary>
    float multiplier = 1; //multiplier to use


    public override void Init()
    {
        //set references
        if(!tpc && Invector.vGameController.instance && Invector.vGameController.instance.currentController)
        {
            tpc = Invector.vGameController.instance.currentController;
        }

        //actual health boost
        if(tpc)
        {
            switch(type)
            {
                case UnitType.PERCENT:
                    // For example, value 20 gives 0.2, so a fifth of max and current health is
                    // passed.
                    multiplier = value / 100f; //calculate percentage as a float

                    tpc.ChangeMaxHealth((int)(multiplier * tpc.maxHealth)); //change health by multiplier
                    tpc.ChangeHealth((int)(multiplier * tpc.currentHealth)); //change current health by multiplier
                    break;

                case UnitType.UNIT:
                    multiplier = value; //give value to base boost

                    tpc.ChangeMaxHealth((int)multiplier); //change health by value
                    tpc.ChangeHealth((int)multiplier); //change current health by value
                    break;
            }

            //set current timer
            if(currentTimer <= 0)
            {
                // A timer still running is kept, so calling Init again does not extend it.
                currentTimer = time;
            }

            isActive = true;
        }
    }

    public override void CheckBoost(float subTime = 1)
    {
        if(isActive)
        {
            currentTimer -= subTime; //subtract time

            //deactivate boost
            if(currentTimer <= 0)
            {
                // Runs once per activation because isActive is cleared right after.
                DeactivateBoost();

                isActive = false;
            }
        }
    }

    public override void DeactivateBoost()
    {
        // Zeroing lets the next Init start a full timer.
        currentTimer = 0;

        //actual health boost
        if (tpc)
        {
            switch (type)
            {
                case UnitType.PERCENT:
                    // For example, 0.2 becomes 1/1.2, so a max health of 120 turns into 100.
                    multiplier = 1/(multiplier + 1); //calculate inverse multiplier


                    int newMaxHealth = (int)(multiplier * tpc.maxHealth);

                    tpc.maxHealth = newMaxHealth; //change health by multiplier

                    int health = (int)(tpc.currentHealth);

                    // Truncated to int; current health never ends above the new max.
                    tpc.currentHealth = health <= newMaxHealth ? health : newMaxHealth; //clamp current health to max health
                    break;

                case UnitType.UNIT:
                    multiplier = -multiplier; //invert value


                    newMaxHealth = (int)(multiplier + tpc.maxHealth);

                    tpc.maxHealth = newMaxHealth; //change health by value

                    health = (int)(tpc.currentHealth);

                    tpc.currentHealth = health <= newMaxHealth ? health : newMaxHealth; //clamp current health to max health

                    break;
            }
        }
    }
}

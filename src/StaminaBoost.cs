using Invector.CharacterController;
using UnityEngine;

/* Stamina boost modifies current stamina
 * 
 */
[CreateAssetMenuAttribute(fileName = "StaminaBoost", menuName = "Create new <STAMINA> BOOST", order = 1012)]
public class StaminaBoost : Boost
{
    vThirdPersonController tpc = null; //this guy

    float multiplier = 1; //multiplier to use


    public override void Init()
    {
        // Ignored while the boost runs, so the stamina change is never stacked.
        if (!isActive)
        {
            //set references
            if (!tpc && Invector.vGameController.instance && Invector.vGameController.instance.currentController)
            {
                tpc = Invector.vGameController.instance.currentController;
            }

            //actual stamina boost
            if (tpc)
            {
                switch (type)
                {
                    case UnitType.PERCENT:
                        // For example, value 20 gives 1.2; full scaled totals are passed, not the
                        // difference.
                        multiplier = (value * 0.01f) + 1; //calculate percentage as a float

                        tpc.ChangeMaxStamina((int)(multiplier * tpc.maxStamina)); //change stamina by multiplier
                        tpc.ChangeStamina((int)(multiplier * tpc.currentStamina)); //change current stamina by multiplier
                        break;

                    case UnitType.UNIT:
                        multiplier = value; //give value to base boost

                        // The flat value is added here, so new totals are passed.
                        tpc.ChangeMaxStamina((int)(multiplier + tpc.maxStamina)); //change stamina by value
                        tpc.ChangeStamina((int)(multiplier + tpc.currentStamina)); //change current stamina by value
                        break;
                }

                //set current timer
                if (currentTimer <= 0)
                {
                    // A timer still running is kept, so calling Init again does not extend it.
                    currentTimer = time;
                }

                isActive = true;
            }
        }
    }

    public override void CheckBoost(float subTime = 1)
    {
        if (isActive)
        {
            currentTimer -= subTime; //subtract time

            //deactivate boost
            if (currentTimer <= 0)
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

        //actual stamina boost
        if (tpc)
        {
            switch (type)
            {
                case UnitType.PERCENT:
                    // For example, 1.2 becomes about 0.833, so a max stamina of 120 goes back to
                    // 100.
                    multiplier = 1 / multiplier; //calculate inverse multiplier

                    int newMaxStamina = (int)(multiplier * tpc.maxStamina);

                    tpc.maxStamina = newMaxStamina; //change stamina by multiplier

                    int stamina = (int)(tpc.currentStamina);

                    tpc.currentStamina = stamina <= newMaxStamina ? stamina : newMaxStamina; //clamp current stamina to max stamina

                    break;

                case UnitType.UNIT:
                    // Negated so the addition below takes the flat value off.
                    multiplier = -multiplier; //invert value


                    newMaxStamina = (int)(multiplier + tpc.maxStamina);

                    tpc.maxStamina = newMaxStamina; //change stamina by value

                    stamina = (int)(tpc.currentStamina);

                    // Current stamina never ends above the new max.
                    tpc.currentStamina = stamina <= newMaxStamina ? stamina : newMaxStamina; //clamp current stamina to max stamina
                    break;
            }
        }
    }
}

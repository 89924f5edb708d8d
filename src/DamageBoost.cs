/*
 * A timed melee damage boost created as an asset. `Init` finds the current player controller and
 * its melee manager, writes a damage modifier onto each equipped weapon, starts the timer and
 * marks the boost active. `CheckBoost` counts the timer down by the given step and calls
 * `DeactivateBoost` at zero, which clears both modifiers. `Init` does nothing while the boost is
 * already active, so repeated calls don't stack.
 */
using Invector;
using Invector.CharacterController;
using UnityEngine;

[CreateAssetMenu(fileName = "DamageBoost", menuName = "Create new <DAMAGE> BOOST", order = 1013)]
public class DamageBoost : Boost
{
	vThirdPersonController tpc;
	vMeleeManager meleeManager;
	float multiplier = 1;
	
	public override void Init()
	{
		if (isActive == false)
		{
			// `tpc == false` uses Unity's object truth test, so a controller that was never set or
			// was destroyed is looked up again.
			if (tpc == false && vGameController.instance && vGameController.instance.currentController)
			{
				tpc = vGameController.instance.currentController;
				meleeManager = tpc.GetComponent<vMeleeManager>();
			}

			if (tpc && meleeManager)
			{
				switch (type)
				{
					case UnitType.PERCENT:
						// A value of 25 gives multiplier 1.25, so damage 40 gets a modifier of 10
						// and hits for 50.
						multiplier = value * 0.01f + 1;
						
						if (meleeManager.rightWeapon)
							meleeManager.rightWeapon.damageModifier = (int)(multiplier * meleeManager.rightWeapon.damage.damageValue) - meleeManager.rightWeapon.damage.damageValue;

						if (meleeManager.leftWeapon)
							meleeManager.leftWeapon.damageModifier = (int)(multiplier * meleeManager.leftWeapon.damage.damageValue) - meleeManager.leftWeapon.damage.damageValue;
						break;

					case UnitType.UNIT:
						// Flat bonus: a value of 5 gives a modifier of 5, so damage 40 hits for 45.
						multiplier = value;
						
						if (meleeManager.rightWeapon)
							meleeManager.rightWeapon.damageModifier = (int)multiplier;

						if (meleeManager.leftWeapon)
							meleeManager.leftWeapon.damageModifier = (int)multiplier;
						break;
				}

				// A timer that is still running keeps its remaining time instead of being reset.
				if (currentTimer <= 0)
				{
					currentTimer = time;
				}

				isActive = true;
			}
		}
	}

	/// <param name="subTime">time should be subtract from timer</param>
	public override void CheckBoost(float subTime = 1f)
	{
		if (isActive)
		{
			currentTimer -= subTime;
			
			if (currentTimer <= 0)
			{
				DeactivateBoost();
				isActive = false;
			}
		}
	}

	public override void DeactivateBoost()
	{
		// Both unit types clear the modifiers to zero in the same way.
		currentTimer = 0;
		
		if (meleeManager)
		{
			switch (type)
			{
				case UnitType.PERCENT:
					if (meleeManager.rightWeapon)
						meleeManager.rightWeapon.damageModifier = 0;

					if (meleeManager.leftWeapon)
						meleeManager.leftWeapon.damageModifier = 0;
					break;

				case UnitType.UNIT:
					if (meleeManager.rightWeapon)
						meleeManager.rightWeapon.damageModifier = 0;

					if (meleeManager.leftWeapon)
						meleeManager.leftWeapon.damageModifier = 0;
					break;
			}
		}
	}
}

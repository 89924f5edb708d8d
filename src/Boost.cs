using Invector.CharacterController;
using UnityEngine;

/* Template scriptable boost class
 * 
 */
public class Boost : ScriptableObject
{
    ////VARIABLES///
    protected bool isActive = false;
    //name of the totem that gives the boost
    public string totemName;
    //multiply value by percentage if percentage, add to value if unit
    [Tooltip("Percentages = {value = 0..100}, Units = {value > 0}")]
    public UnitType type = UnitType.PERCENT;
    /// <summary>
    /// Read as a percentage of the stat or as flat units, depending on type.
    /// </summary>
    public float value = 0;

    [Tooltip("Time > 0 seconds")]
    public float time = 0;

    public string description;

    /// <summary>
    /// Seconds left; subclasses keep a positive value across Init and count it down in CheckBoost.
    /// </summary>
    public float currentTimer = 0;
    ///////////////

    ////FUNCTIONS///
    //init boost
    public virtual void Init()
    {

    }

    //check if boost should end 
    //parse by seconds
    public virtual void CheckBoost(float subTime = 1 /*seconds*/)
    {

    }

    //deactivate boost
    public virtual void DeactivateBoost()
    {

    }
    ///////////////
}

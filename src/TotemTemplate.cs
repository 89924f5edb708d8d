using UnityEngine;

/* Template scriptable totem class
 * 
 * 
 */
[CreateAssetMenu(fileName = "Totem", menuName = "Create new totem template", order = 1002)]
public class TotemTemplate : ScriptableObject
{
    /////CLASS VARIABLES////

    //general architecture
    public string totemName;
    public string ability;

    //multiply value by percentage if percentage, add to value if unit
    [Tooltip("Percentages = {value = 0..100}, Units = {value > 0}")]
    public UnitType type = UnitType.PERCENT;
    /// <summary>
    /// Same meaning as in Boost: a percentage or flat units, depending on type.
    /// </summary>
    public float value = 0;

    //seconds
    [Tooltip("Time > 0 seconds")]
    public float time = 0;

    /// <summary>
    /// Boost asset this totem grants; may stay null.
    /// </summary>
    public Boost boostTemplate = null;

    public string description;

    ////////////////////////
}

/*
 * Groups the melee pieces that make up one selectable weapon so they can be shown or hidden
 * together; PlayerStatManager keys these components by index and toggles them here.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    /// <summary>
    /// PlayerStatManager takes element 0 as the right-hand piece and element 1 as the left.
    /// </summary>
    public vMeleeWeapon[] meleeWeapon;
    public vMeleeAttackObject[] meleeAttackObjects;
    [HideInInspector]
    public float[] weaponDamage;
    [HideInInspector]
    public float[] weaponStamina;
    public string weaponName = string.Empty;

    void OnEnable()
    {
    }

    public void SetWeaponActive(bool isActive)
    {
        if (meleeWeapon.Length > 0)
        {
            for (int i = 0; i < meleeWeapon.Length; i++)
            {
                // Null entries are skipped.
                if (meleeWeapon[i] != null)
                {
                    meleeWeapon[i].gameObject.SetActive(isActive);                    
                }
            }
        }
    }
}

using UnityEngine;

public class HealthPotion : MonoBehaviour
{//Script for health potion. Must be was put to POTION prefab

    [HideInInspector]
    public Chest chest;

    public void TakePotion()
    {
        // Only notifies the chest. No healing is applied here.
        if (chest != null)
        {
            chest.TakeFromChest();
        }
    }
}

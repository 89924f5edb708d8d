/*
 * Relays the hero's trigger contacts to the rest of the game and stops once the hero dies. Start
 * connects the chest and bonus events to ChestsController and subscribes DestroyChecker to the
 * hero's death. If PlayerController has no hero controller yet, Start takes the one on a parent
 * object. On trigger enter and exit, the other collider is sorted by which component it carries,
 * and only the first matching branch runs.
 */
using UnityEngine;
using System;

/// <summary>
/// Trigger relay on the hero: forwards seat, chest and bonus contact to listeners, applies bonuses and
/// weapon pickups itself, and stops reacting once the hero dies.
/// </summary>
public class PlayerChecker : MonoBehaviour
{
    public Action<Chest> addObjectEvent;
    public Action<Chest> removeObjectEvent;

    public Action<Bonus> addBonusEvent;
    public Action<Bonus> removeBonusEvent;

    public Action<ArmChairObject> addStudyPlaceAction;
    public Action<ArmChairObject> removeStudyPlaceAction;
    private bool isActive = true;

    /// <summary>
    /// Subscribing to onDead needs a hero controller, so one found on a parent object is also
    /// stored on PlayerController for other code.
    /// </summary>
    private void Start()
    {
        if (ChestsController.Instance != null) {
            addObjectEvent += ChestsController.Instance.AddObject;
            removeObjectEvent += ChestsController.Instance.RemoveObject;

            addBonusEvent += ChestsController.Instance.AddBonusObject;
            removeBonusEvent += ChestsController.Instance.RemoveBonusObject;
        }

        if (PlayerController.Instance != null) {
            if (PlayerController.Instance.personController == null) {
                Invector.CharacterController.vThirdPersonController person = GetComponentInParent<Invector.CharacterController.vThirdPersonController>();
                if (person) PlayerController.Instance.personController = person;
            }
            if (PlayerController.Instance.personController != null)
                PlayerController.Instance.personController.onDead.AddListener(DestroyChecker);
        }
    }

    /// <summary>
    /// Clearing isActive matters because Destroy only takes effect at the end of the frame, and
    /// triggers in that frame must be ignored.
    /// </summary>
    private void DestroyChecker(GameObject obj)
    {
        if (PlayerController.Instance != null)
            PlayerController.Instance.personController.onDead.RemoveListener(DestroyChecker);
        isActive = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// The branch order sets the priority: a collider with both a Bonus and a Chest only gets the
    /// bonus applied.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!isActive) return;
        if (other.GetComponent<Bonus>())
        {
            other.GetComponent<Bonus>().AddBonus();
        }
        else if (other.GetComponent<ArmChairObject>())
        {
            if (addStudyPlaceAction!=null) addStudyPlaceAction(other.GetComponent<ArmChairObject>());
        }
        else if (other.GetComponent<Chest>())
        {
            if (addObjectEvent != null) addObjectEvent(other.GetComponent<Chest>());
        }
        else if (other.GetComponent<WeaponItem>())
        {
            // The trimmed name is passed on, and the pickup is destroyed even when there is no
            // WeaponController to receive it.
            string name = other.GetComponent<WeaponItem>().WeaponName.Trim();
            if (WeaponController.Instance) WeaponController.Instance.PickWeapon(name);
            Destroy(other.gameObject);
        }
        else if (other.GetComponent<MissionObject>())
        {
            // A mission target whose trigger is on is taken or reached.
            other.GetComponent<MissionObject>().TakeObject();
        }
    }


    /// <summary>
    /// This is not gated by isActive. Each null check is part of its branch condition, so with no
    /// listener an object can fall through to a later branch.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        if (removeStudyPlaceAction!=null && other.GetComponent<ArmChairObject>())
        {
            removeStudyPlaceAction(other.GetComponent<ArmChairObject>());
            
        }

        else if (removeBonusEvent != null && other.GetComponent<Bonus>()) {
            removeBonusEvent(other.GetComponent<Bonus>());
        }

        else if (removeObjectEvent != null && other.GetComponent<Chest>()) {
            removeObjectEvent(other.GetComponent<Chest>());
        }
    }
}

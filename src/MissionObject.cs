/*
 * Marks a scene object as a mission target of a given TargetType and reports it to MissionManager.
 * Awake collects the object's colliders and keeps its own trigger off. Start opens the trigger
 * when the current mission still needs this object's name, while defeat targets report when their
 * AI controller dies instead. TakeObject passes the report on and, when it counts, shows a message
 * and then disables or removes the object according to its type.
 */
using Invector;
using System;
using UnityEngine;

public class MissionObject : MonoBehaviour
{
    public String objectName;
    public TargetType type;

    private v_AIController aiController;
    public Collider[] colliders;
    public Collider triggerCollider;
    public bool isActivated = false;
    
    private void Awake()
    {
        // Passing true includes inactive children, so DeactivateObject also switches off colliders
        // on hidden parts.
        colliders = GetComponentsInChildren<Collider>(true);
        triggerCollider = GetComponent<Collider>();

        if (type==TargetType.DESTROY)
        {
            aiController = GetComponent<v_AIController>();

            if(aiController)
            {
                aiController.onDead.AddListener(DestroyBot);
            }
        }

        if(triggerCollider && triggerCollider.isTrigger)
        {
            // The trigger stays closed until SwitchOnTrigger, so the object cannot be entered
            // before the mission needs it.
            triggerCollider.enabled = false;
        }
    }

    private void Start()
    {
        // Capture and reach targets of the current mission open their trigger for the hero;
        // defeat targets report by their death.
        if (type != TargetType.DESTROY && MissionManager.Instance && MissionManager.Instance.FindTarget(this))
        {
            SwitchOnTrigger();
        }
    }

    public void SwitchOnTrigger()
    {
        if(!triggerCollider || !triggerCollider.isTrigger)
        {
            // Adds a sphere trigger when there is none, or when the collider is solid (which keeps
            // its collision), so the object can still be entered.
            triggerCollider = gameObject.AddComponent<SphereCollider>();
        }

        triggerCollider.isTrigger = true;
        triggerCollider.enabled = true;

        isActivated = true;
    }
    
    private void DestroyBot(GameObject obj)
    {
        if(aiController)
        {
            // The listener is removed first, so a repeated death event does not report again.
            aiController.onDead.RemoveListener(DestroyBot);
        }

        // Defeat targets never open a trigger, so the death itself activates them.
        isActivated = true;

        TakeObject();
    }

    public void TakeObject()
    {
        // isActivated gates reporting: an object whose trigger was never opened is ignored.
        if(isActivated && MissionManager.Instance)
        {
            bool completed = MissionManager.Instance.CheckMissionStep(type, this);            

            if (completed)
            {
                string message = string.Empty;
                string objNameUp = objectName.ToUpper();

                switch (type)
                {
                    case TargetType.CAPTURE:
                        message = "You've found a " + objNameUp;
                        if (PlayerBackPack.Instance)
                        {
                            PlayerBackPack.Instance.AddNewObject(objNameUp);
                        }
                        // Captured objects lose their colliders and are destroyed after 1 second;
                        // defeated ones only lose their colliders; reached ones stay as they are.
                        DeactivateObject(true, true);
                        break;
                    case TargetType.DESTROY:
                        message = "You've defeated a " + objNameUp;
                        DeactivateObject(true, false);
                        break;
                    case TargetType.REACH:
                        message = "Reached " + objNameUp;
                        break;
                }

                if (message.Length > 0 && GameIntreface.Instance)
                {
                    GameIntreface.Instance.SetEventText(message, 2);
                    GameIntreface.Instance.QuestButtonEvent(2, 0.25f);
                }
            }

            // The component is disabled whether or not the report counted.
            this.enabled = false;
        }
    }
    
    private void DeactivateObject(bool isDisabled, bool isDestroyed)
    {
        if(isDisabled)
        {
            foreach(Collider col in colliders)
            {
                if(col)
                {
                    col.enabled = false;
                }
            }
        }

        if(isDestroyed)
        {
            Destroy(this.gameObject, 1.0f);
        }
    }
}

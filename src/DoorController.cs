/*
 * A trigger-driven door that swings open when an AI controller, a Pupil or the player's controller
 * enters it. For the player, a KEY door also needs a "KEY" item in PlayerBackPack; otherwise a
 * message is shown. OpenDoor rotates the door in fixed-update steps and moves the state from
 * CLOSED through MOVING_OPENED to OPENED. Only CLOSED starts a swing, so repeated entries do
 * nothing while the door moves or stays open. Awake places an instance of the map mark near the
 * door's solid collider.
 */
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorController : MonoBehaviour
{
    [Header("Door parameters:")]
    public DoorType doorType;

    Vector3 currentDirection;
    float moveAngle;
    Transform selfTransform;
    Coroutine doorCoroutine;
    [Header("Open parameters:")]
    public float openDoorAngle = 90;    
    public float openSpeedInSeconds = 2;    
    /// <summary>
    /// Used as Euler angles per degree of swing; (0, 1, 0) turns the door about its y axis.
    /// </summary>
    public Vector3 rotateDirection;
    public float timeOpened;

    public DoorState state = DoorState.CLOSED;

    [Header("Door map mark:")]
    public Transform doorMapMark;

    [Header("Objects near door:")]
    public List<GameObject> botsNearDoor = new List<GameObject>();


    void Awake()
    {
        selfTransform = transform;

        if(doorMapMark)
        {
            var colliders = GetComponents<BoxCollider>();
            // If there is no non-trigger BoxCollider, the mark stays at the door's local origin.
            var spawnLocalPos = new Vector3(0, 0, 0);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (!colliders[i].isTrigger)
                {
                    // Half the first solid BoxCollider's x and z size, in the door's local space.
                    spawnLocalPos = new Vector3(colliders[i].size.x * 0.5f, 0, colliders[i].size.z * 0.5f);
                    break;
                }
            }

            // An extra parent node holds the offset, so the mark itself can be reset to zero local
            // position and rotation.
            var node = new GameObject();
            node.transform.SetParent(selfTransform);
            node.transform.localPosition = spawnLocalPos;

            var instObj = Instantiate(doorMapMark, node.transform);

            if (instObj)
            {
                instObj.localPosition = new Vector3(0, 0, 0);
                instObj.localRotation = Quaternion.identity;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (state == DoorState.LOCKED)
        {
            return;
        }
        if (other.GetComponent<Invector.v_AIController>() || other.GetComponent<Pupil>())
        {
            if (!botsNearDoor.Contains(other.gameObject))
            {

                // Bots never open KEY doors; only SIMPLE and ONE_SIDE respond to them.
                if (doorType == DoorType.SIMPLE || doorType == DoorType.ONE_SIDE)
                {
                    if (state == DoorState.CLOSED)
                    {
                        // SIMPLE passes the entering transform so the swing depends on its side,
                        // while ONE_SIDE passes null and always swings by rotateDirection.
                        doorCoroutine = StartCoroutine(OpenDoor(DoorState.OPENED,
                            doorType == DoorType.SIMPLE ? other.transform : null));
                    }
                }
            }
        }
        else if (other.GetComponent<vThirdPersonController>())
        {
            if (!botsNearDoor.Contains(other.gameObject))
            {
                if (state == DoorState.CLOSED)
                {
                    if (doorType == DoorType.SIMPLE || doorType == DoorType.ONE_SIDE || (doorType == DoorType.KEY &&
                                                                                         PlayerBackPack.Instance &&
                                                                                         PlayerBackPack.Instance
                                                                                             .CheckObjectByKey("KEY") >
                                                                                         0))
                    {
                        doorCoroutine = StartCoroutine(OpenDoor(DoorState.OPENED,
                            doorType == DoorType.SIMPLE ? other.transform : null));
                    }
                    else
                    {
                        if (GameIntreface.Instance)
                        {
                            GameIntreface.Instance.SetEventText("Need a key", 2f);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (state == DoorState.LOCKED || timeOpened <= 0)
        {
            return;
        }

    }

    IEnumerator OpenDoor(DoorState nextState, Transform tformObject = null)
    {
        if (state == DoorState.CLOSED)
        {
            if (tformObject != null)
            {
                // The sign of this 2D cross product of the object's offset with the door's width
                // (its right) on the ground picks which side of the door the object is on, and
                // that side sets the swing direction.
                float side = (tformObject.position.x - selfTransform.position.x) * selfTransform.right.z - (tformObject.position.z - selfTransform.position.z) * selfTransform.right.x;
                // Example: a door at the origin with right = (1, 0, 0) and an object at z = 2
                // gives side = -2, so it uses rotateDirection. At z = -2 it gives +2, so it uses
                // -rotateDirection.
                if (side > 0)
                {
                    currentDirection = -rotateDirection;
                }
                else
                {
                    currentDirection = rotateDirection;
                }
            }
            else
            {
                currentDirection = rotateDirection;
            }

            state = DoorState.MOVING_OPENED;
        }

        moveAngle = openDoorAngle;
        // Example: 90 degrees over 2 seconds is 45 degrees a second, or 0.9 degrees per step at a
        // fixed step of 0.02, which takes about 100 steps.
        float speed = openDoorAngle / openSpeedInSeconds;

        while (moveAngle > 0)
        {
            yield return new WaitForFixedUpdate();
            var dt = speed * Time.fixedDeltaTime;
            selfTransform.Rotate(currentDirection * dt);
            moveAngle -= dt;
        }

        // The target state is set only after the full swing, so a CLOSED check elsewhere fails for
        // the whole movement.
        state = nextState;
    }
}

/*
 * Keeps this object MapHeight above the player and turns a boss cursor on the map toward the boss.
 * LateUpdate follows the player, looking it up through vGameController when none was set, and does
 * nothing while the minimap is opened. The boss cursor is hidden when the boss is within 10 units
 * horizontally and is otherwise rotated to the boss's bearing from world +Z. Instance holds
 * whichever instance ran Awake last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class MinimapController : MonoBehaviour
{
    public Transform PlayerTransform;

    [Range(30f, 70f)]
    public float MapHeight = 50f;

    private float bossDistance = 10f;
    /// <summary>
    /// This is bossDistance squared, so it can be compared with a squared horizontal distance
    /// without taking a square root.
    /// </summary>
    private float sqrBossDistance = 100f;
    private float radiusForMiniMap = 80f;
    private float forwardLength = 1f;

    private Vector3 forward = Vector3.forward;
    private Transform selfTransform;

    private Vector3 vecUp;
    private Vector3 rightVector;
    private Vector3 pos;
    private Vector3 rotation;
    private Vector3 cameraVector;

    public Transform bossTransform;

    [Header("UI elements:")]
    public RectTransform MinimapContainer;
    public RectTransform BossCursor;
    public RectTransform BossImageCursor;
    
    private bool isMinimapOpened = false;

    public static MinimapController Instance { get; private set; }
    
    private void Awake()
    {
        Instance = this;
                
        // The offset is cached once, so MapHeight changes made after Awake do not move the map.
        vecUp = new Vector3(0, MapHeight, 0);

        selfTransform = transform;
    }

    public void SetMinimapState(bool isOpen)
    {
        isMinimapOpened = isOpen;
    }
    
    void Start()
    {
        if (MinimapContainer)
        {
            radiusForMiniMap = MinimapContainer.sizeDelta.x * 0.425f;
        }

        forwardLength = Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z);

        SetBossCursor(false);
    }

    public void SetPlayerTransform(vThirdPersonController tpc)
    {
        if(tpc != null)
        {
            PlayerTransform = tpc.transform;
        }
    }
    
    void LateUpdate()
    {
        if (isMinimapOpened == true)
        {
            return;
        }

        if (PlayerTransform == null && Invector.vGameController.instance != null && Invector.vGameController.instance.currentController != null)
        {
            PlayerTransform = Invector.vGameController.instance.currentController.transform;
        }

        if (PlayerTransform!=null)
        {
            selfTransform.position = PlayerTransform.position + vecUp;

            if(bossTransform!=null)
            {
                // Using the boss's own height makes pos.y zero, so both the distance and the angle
                // are measured in the horizontal plane.
                cameraVector = new Vector3(selfTransform.position.x, bossTransform.position.y, selfTransform.position.z);

                pos = bossTransform.position - cameraVector;

                float sqrBossDist = pos.x * pos.x + pos.z * pos.z;

                if(sqrBossDist <= sqrBossDistance)
                {
                    SetBossCursor(false);
                }
                else
                {
                    if(!BossCursor.gameObject.activeSelf)
                    {
                        SetBossCursor(true);
                    }

                    // Vector3.Angle is unsigned (0 to 180 degrees), so the test below flips it
                    // only for a boss on the +X side. For example, pos (10, 0, 10) gives 45, which
                    // becomes -45, a clockwise turn of the cursor.
                    float angleToTarget = Vector3.Angle(forward, pos);

                    if((pos.x < 0 && (angleToTarget < 0)) || (pos.x > 0 && (angleToTarget > 0)))
                    {
                        angleToTarget = -angleToTarget;
                    }

                    rotation = BossCursor.localEulerAngles;
                    rotation.z = angleToTarget;
                    BossCursor.localEulerAngles = rotation;

                    rotation = BossImageCursor.localEulerAngles;
                    // The image gets the opposite angle to BossCursor; if it sits inside the
                    // cursor, the two rotations cancel and the image stays level.
                    rotation.z = -angleToTarget;
                    BossImageCursor.localEulerAngles = rotation;
                }
            }
            else
            {                
                SetBossCursor(false);
            }
        }
    }

    private void SetBossCursor(bool isActive)
    {
        if (BossCursor)
        {
            BossCursor.gameObject.SetActive(isActive);
        }
    }

    public void SetBossTransform(Transform tform)
    {
        if (tform != null)
        {
            bossTransform = tform;
            // The cursor is shown at once, and the next LateUpdate hides it again if the boss is
            // within range.
            SetBossCursor(true);
        }
    }
}

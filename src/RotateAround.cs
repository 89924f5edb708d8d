/*
 * Spins the object every physics step, either in place about its axis or, when Awake finds an
 * offset from a parent, orbiting the parent's position. The coroutine is restarted at enable and
 * on every menu state change, re-reading the time scale each time. When the time scale is near
 * zero, it switches to real-time waits with a fixed step, so the rotation keeps running while the
 * game is paused.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public Vector3 axis = new Vector3(0, 1, 0);
    public Vector3 point;
    public float rotationSpeed;
    
    Transform selfTransform;
    public Transform parentTransform;
    YieldInstruction yi;
    CustomYieldInstruction yiRealtime;
    Coroutine rotateCoroutine;
    bool isSimpleRotate = true;
    bool isTimeScaleZero;
    void Awake()
    {
        selfTransform = transform;
        if (parentTransform)
        {
            point = selfTransform.position - parentTransform.position;
        }
        // The offset only picks the mode: a zero offset, such as no parent and no point set, means
        // spinning in place.
        isSimpleRotate = point == Vector3.zero;
        // Both wait objects are created once and reused by every loop iteration.
        yiRealtime = new WaitForSecondsRealtime(.1f);
        yi = new WaitForFixedUpdate();
    }

    void CheckState(MenuState state) 
    { 
        if (rotateCoroutine != null)
        {
            StopCoroutine(rotateCoroutine);
        }
        // A time scale below 0.1 counts as paused; the state argument itself is not read.
        isTimeScaleZero = Time.timeScale < 0.1f;
        rotateCoroutine = StartCoroutine(RotateAroundCoroutine()); 
    }

    void OnEnable()
    {
        if (MenuManager.Instance)
        {
            MenuManager.Instance.setStateAction += CheckState;
        }
        // Without a menu manager the game state is passed, so a coroutine always starts on enable.
        CheckState(!MenuManager.Instance ? MenuState.Game : MenuManager.Instance.state);
    }

    void OnDisable()
    {
        if (MenuManager.Instance)
        {
            MenuManager.Instance.setStateAction -= CheckState;
        }
    }

    System.Collections.IEnumerator RotateAroundCoroutine()
    {
        while (true)
        {
            float dt;
            if (isTimeScaleZero)
            {
                // While paused it waits 0.1 s of real time but advances by 0.05, so a speed of 90
                // gives 4.5 degrees per tick, or 45 degrees per second.
                yield return yiRealtime;
                dt = 0.05f;
            }
            else
            {
                yield return yi;
                dt = Time.fixedDeltaTime;
            }
            if (isSimpleRotate)
            {
                selfTransform.Rotate(axis, rotationSpeed * dt);
            }
            else
            {
                selfTransform.RotateAround(parentTransform.position, axis, rotationSpeed * dt);
            }
            // Re-checked after each step, so a pause or resume changes the wait type without a
            // restart.
            isTimeScaleZero = Time.timeScale < 0.1f;
        }
    }


}

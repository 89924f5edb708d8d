/*
 * Runs a chest's open cycle. OpenChest starts a coroutine that opens the lid, either by animator
 * trigger or by stepping its rotation, then asks ChestsController for a prize that floats up out
 * of the chest. State goes CLOSE, OPENS, then FULL or EMPTY. TakeFromChest, called by a collected
 * Bonus, empties a FULL or opening chest. The map mark shows while the chest is closed. When
 * moving is set up, the chest rises on Awake and CloseChest and sinks five seconds after the prize
 * rise, ending in DOWN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chest : MonoBehaviour
{
	public Transform chestLid = null;
    public GameObject MapMark = null;

	/// <summary>
	/// Animator to open chest.
	/// </summary>
	Animator chestAnimator = null;
	float angle = 0.0f;
	public Vector3 startChestLidEuler = Vector3.zero;
	public Vector3 chestLidEuler;

	/// <summary>
	/// One WaitForFixedUpdate is reused by both coroutines.
	/// </summary>
	YieldInstruction yi = new WaitForFixedUpdate ();
	Transform selfTransform = null;

	public ChestState state = ChestState.CLOSE;
	public ChestType type = ChestType.SIMPLE;
	bool hasPrize = false;
	ParticleSystem sparkle = null;

    // Only for map - move chest
    [Header("Chest moving")]
    public bool canMoved = false;
    [Range(0f, 10f)]
    public float distance = 0f;
    [Range(0f, 5f)]
    public float moveSpeed = 0f;

    [Range(30f, 90f)]
    public float chestLidAngle = 60f;

	void Awake()
	{
		sparkle = GetComponentInChildren<ParticleSystem> ();
		if (sparkle != null) sparkle.Stop (true);

		selfTransform = transform;

		// Animator = chest
		chestAnimator = GetComponentInChildren<Animator>();
		// Kept so CloseChest can snap the lid back when there is no animator.
		if (chestLid != null) startChestLidEuler = chestLid.localEulerAngles;
        SetMapMark(true);
        if (canMoved && distance > 0f && moveSpeed > 0) StartCoroutine(MoveChest(true));
	}

    void SetMapMark(bool isVisible)
    {
        if (MapMark)
        {
            MapMark.SetActive(isVisible);
            // The mark sits five units under the minimap height, or at 40 without a minimap
            // controller.
            if (isVisible) MapMark.transform.localPosition = new Vector3(0f, (MinimapController.Instance) ? MinimapController.Instance.MapHeight - 5f : 40, 0f);
        }
    }

	public void OpenChest()
	{
		if(state == ChestState.CLOSE)
		{
			if (SoundManager.Instance) SoundManager.Instance.PlaySound(SoundType.CHEST);
			StartCoroutine(OpenAnimation(true));
		}
	}

	public void CloseChest()
	{
		state = ChestState.CLOSE;
		if (chestAnimator != null)
		{
			chestAnimator.SetTrigger("close");
		}
		else if(chestLid) chestLid.localEulerAngles = startChestLidEuler;
		hasPrize = false;
		if (sparkle != null) sparkle.Stop (true);
        SetMapMark(true);
        if (canMoved && distance > 0f && moveSpeed > 0) StartCoroutine(MoveChest(true));
	}

	public void TakeFromChest()
	{
		// если призы еще лежат - забирем
		if (state == ChestState.FULL || state == ChestState.OPENS)
		{
			// Calling this on a CLOSE, EMPTY or DOWN chest does nothing.
			if (sparkle != null) sparkle.Stop (true);
			state = ChestState.EMPTY;
            SetMapMark(false);
		}
	}

	/// <summary>
	/// Открытие сундука.
	/// </summary>
	IEnumerator OpenAnimation(bool isOpen)
	{
		float dx = 0f;
		state = ChestState.OPENS;
		if (chestAnimator)
		{
			// open\close by animation
			chestAnimator.SetTrigger(isOpen ? "open" : "close"); 
		}
		else
		{
			if(isOpen)
			{
				angle = 0.0f;
				while (angle < chestLidAngle)
				{
					yield return yi;
					// The lid turns 50 degrees per second. At a 0.02 s step that is 1 degree, so a
					// 60 degree lid takes 60 steps, and the last step may pass the target.
					dx = 50 * Time.fixedDeltaTime;
					angle += dx;
					chestLid.Rotate(chestLidEuler * dx);
				}
			}
			else
			{
				while (angle > 0.0f)
				{
					yield return yi;
					dx = -50 * Time.fixedDeltaTime;
					angle += dx;
					chestLid.Rotate(chestLidEuler * dx);
				}
			}
		}
		// ViewBonus runs synchronously up to its first yield, so hasPrize is already set from
		// CreateChestPrize when the next line reads it.
		StartCoroutine(ViewBonus());
		state = hasPrize ? ChestState.FULL : ChestState.EMPTY;
		if (sparkle != null && hasPrize) sparkle.Play (true);
        SetMapMark(false);
	}

	/// <summary>
	/// Всплывание бонуса
	/// </summary>
	IEnumerator ViewBonus()
	{
		Transform bonus = ChestsController.Instance.CreateChestPrize (this);

		hasPrize = bonus != null;

		if (hasPrize)
		{
			bonus.position = selfTransform.position + selfTransform.up * 0.25f + selfTransform.forward * 0.35f;
			Vector3 endPos = bonus.position + selfTransform.up + selfTransform.forward * 0.5f;
			Vector3 offset;
		
			do
			{
				yield return yi;
				// The prize can be collected and destroyed mid-rise, which ends the loop early.
				if (bonus == null) break;
				// Each step closes 2 * fixedDeltaTime of the remaining gap, which is 4% at 0.02 s.
				// The loop stops within about 0.32 units of endPos.
				bonus.position = Vector3.Lerp (bonus.position, endPos, 2 * Time.fixedDeltaTime);
				offset = bonus.position - endPos; 
			} while (offset.sqrMagnitude > 0.1f);

			if (bonus) bonus.SetParent (null);
		}

		yield return new WaitForSeconds (5);

        if (canMoved && distance > 0f && moveSpeed > 0) StartCoroutine(MoveChest(false));
	}

    IEnumerator MoveChest(bool isUp)
    {
        float d = distance;
        float sign = (isUp) ? 1f : -1f;
        while (d > 0f)
        {
            yield return null;
            float delta = moveSpeed * sign * Time.fixedDeltaTime;
            // d shrinks by the step size in either direction. With distance 2 and moveSpeed 1 at
            // 0.02 s, this takes 100 frames.
            d += (delta < 0) ? delta : -delta;
            selfTransform.Translate(0f, delta, 0f);
        }

        if (!isUp) state = ChestState.DOWN; // pause
    }
}

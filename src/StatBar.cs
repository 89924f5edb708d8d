/*
 * Drives a bar that eases toward fillAmount every frame using unscaled time, so it still moves
 * while the game is paused. Filled images use their fill value, and other image types are resized
 * in width against originSize. An optional fader pulses while the fill is below a quarter. FillRaw
 * sets a value instantly, without easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
	public Image bar = null;

	public Image fader = null;

	public Image icon = null;

	public Text timer;

	public float startTime;
	public float endTime;

	[Range(0f, 1f)]
	public float fillAmount = 1f;

	private float lerpingFillAmount = 1f;

	private Coroutine faderCoroutine = null;

	public Vector2 originSize;

	private float faderTimer = 0f;

	public bool disableParentObject = true;

	private void Awake()
	{
		lerpingFillAmount = fillAmount;
		// originSize is read from the bar's current size only when either component is still zero.
		if (originSize.x == 0f || originSize.y == 0f)
		{
			originSize = bar.rectTransform.sizeDelta;
		}
		if (timer != null)
        {
			startTime = Time.time;
		}	
	}

	private void Update()
	{
		// The rate of 8 per second closes most of the gap within a fraction of a second.
		lerpingFillAmount = Mathf.Lerp(lerpingFillAmount, fillAmount, Time.unscaledDeltaTime * 8f);
		switch (bar.type)
		{
		case Image.Type.Filled:
			bar.fillAmount = lerpingFillAmount;
			break;
		default:
		{
			Vector2 sizeDelta = bar.rectTransform.sizeDelta;
			sizeDelta.x = lerpingFillAmount * originSize.x;
			bar.rectTransform.sizeDelta = sizeDelta;
			break;
		}
		}
		if (fader != null)
        {
			UpdateFader();
		}
	}

	private void UpdateFader()
	{
		if (fillAmount < 0.25f)
		{
			faderTimer += Time.unscaledDeltaTime;
			// faderTimer wraps within 0 to pi, so the alpha, sin/2 + 0.5, rises from 0.5 to 1 and
			// back every pi seconds.
			if (faderTimer >= Mathf.PI)
			{
				faderTimer -= Mathf.PI;
			}
			Color color = Color.white;
			color.a = Mathf.Sin(faderTimer) / 2f + 0.5f;
			fader.color = color;
		}
		else
		{
			fader.color = Color.white;
		}
	}

	public void FillRaw(float fillValue)
	{
		if (originSize.x == 0f || originSize.y == 0f)
		{
			originSize = bar.rectTransform.sizeDelta;
		}
		Vector2 sizeDelta = bar.rectTransform.sizeDelta;
		sizeDelta.x = fillValue * originSize.x;
		bar.rectTransform.sizeDelta = sizeDelta;
		lerpingFillAmount = fillValue;
		fillAmount = fillValue;
	}
}

/*
 * Animates a Text by adding up to three dots to its starting text, one each pauseTime, then
 * starting over, for as long as the component is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour
{
	private Text loadingText = null;

	private CustomYieldInstruction yiRealtime = null;

	private YieldInstruction yi = null;

	[Range(0.1f, 5f)]
	public float pauseTime = 1f;

	private string startText = string.Empty;

	private string loadText = string.Empty;

	private bool isLoading = false;

	private Coroutine loadCoroutine = null;

	private void Awake()
	{
		loadingText = GetComponent<Text>();
		if (loadingText)
		{
			startText = loadingText.text;
		}
	}

	private void OnEnable()
	{
		if (loadingText)
		{
			// Both waits are rebuilt on every enable, so a changed pauseTime takes effect.
			yiRealtime = new WaitForSecondsRealtime(pauseTime);
			yi = new WaitForSeconds(pauseTime);
			isLoading = true;
			if (loadCoroutine != null)
            {
				StopCoroutine(loadCoroutine);
			}
			loadCoroutine = StartCoroutine(LoadText());
		}
	}

	private void OnDisable()
	{
		if (isLoading)
		{
			StopCoroutine(loadCoroutine);
			loadCoroutine = null;
			isLoading = false;
		}
	}

	private IEnumerator LoadText()
	{
		int dotNums = 0;
		loadText = startText;
		loadingText.text = loadText;
		// Real-time waits are chosen when timeScale is zero at the start, since scaled waits would
		// not advance then; this choice is not checked again.
		bool isTimeScaleZero = Time.timeScale == 0f;
		while (isLoading)
		{
			if (isTimeScaleZero)
            {
                yield return yiRealtime;
			}
			else
            {
                yield return yi;
			}
			dotNums++;
			// Cycle: base, one, two and three dots, then back to base on the fourth tick.
			if (dotNums <= 3)
			{
				loadText += ".";
			}
			else
			{
				loadText = startText;
				dotNums = 0;
			}
			loadingText.text = loadText;
		}
	}
}

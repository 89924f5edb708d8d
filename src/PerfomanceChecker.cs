/*
 * Keeps a saved performance grade and slows the physics step when the game runs slowly. `Instance`
 * returns an existing checker or creates one. `Start` loads the grade from `PlayerPrefs`, applies
 * it, and starts a loop that counts frames over each ten-second window. Under 290 frames raises
 * the grade, saves it and reapplies it.
 */
using System.Collections;
using UnityEngine;

public class PerfomanceChecker : MonoBehaviour
{
	private static PerfomanceChecker instance;
	public bool isLowFps;
	public bool isVeryLowFps;

	[SerializeField]
	private int perfomanceGrade;

	public static PerfomanceChecker Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<PerfomanceChecker>();

				if (instance == null)
				{
					instance = new GameObject("PerfomanceChecker", typeof(PerfomanceChecker)).GetComponent<PerfomanceChecker>();
				}
			}

			return instance;
		}
	}

	public static int PerfomanceGrade => Instance.perfomanceGrade;

	private void Start()
	{
		transform.parent = null;

		Application.targetFrameRate = 200;

		perfomanceGrade = PlayerPrefs.GetInt("PerfomanceGrade", 0);

		UpdatePerfomanceGrade();

		StartCoroutine(CheckPerfomanceGrade());
	}

	private IEnumerator CheckPerfomanceGrade()
	{
		yield return new WaitForSeconds(3);

		var frames = (float)Time.frameCount;
		// Starting 10000 frames back makes the first window count 10000, so the first check never
		// raises the grade.
		var lastFramesCount = Time.frameCount - 10000f;

		while (true)
		{
			frames = Time.frameCount;
			
			if (frames - lastFramesCount < 290)
			{
				Debug.Log((frames - lastFramesCount) + " frames per 10 seconds");
				perfomanceGrade++;
				PlayerPrefs.SetInt("PerfomanceGrade", perfomanceGrade);
				UpdatePerfomanceGrade();

				yield return new WaitForSeconds(3);
			}
			
			lastFramesCount = Time.frameCount;
			
			yield return new WaitForSeconds(10);
		}
	}

	private void UpdatePerfomanceGrade()
	{
		// Grade 0 gives a 0.02 s step; any grade of 1 or more ends at 0.03 s, since later cases
		// overwrite earlier ones.
		for (var i = 0; i <= perfomanceGrade; i++)
		{
			switch (i)
			{
				case 0:
					Time.fixedDeltaTime = 0.02f;
					break;
				case 1:
					Time.fixedDeltaTime = 0.03f;
					break;
			}
		}
	}
}

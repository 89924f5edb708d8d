/*
 * Runs a sit-down training session at an armchair. CheckPlayer finds the hero and subscribes to
 * its PlayerChecker, whose events offer or withdraw a chair as studyPlace and toggle the action
 * button. StartLearning either starts SitDownAndTrain, which seats the hero, counts down and
 * grants stats, or cuts a running session short with StandUpRoutine. The isPlayerTraining flag,
 * shared by all of these, blocks chair changes while the hero is seated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector;
using Invector.CharacterController;

public class StudyController : MonoBehaviour {
	public static StudyController Instance { get; private set; }
	public StudyElementsUI gameInterface;
	[Range(5, 50)]
	public float trainingTimer = 30f;
	private Coroutine trainingCoroutine, standUpCoroutine;
	private PlayerChecker playerChecker;
	private YieldInstruction yi = new WaitForSeconds(1f);
	private YieldInstruction yiSitDown = new WaitForSeconds(2.5f);
	private YieldInstruction yiStandUp = new WaitForSeconds(1.3f);
	private bool isPlayerTraining = false;
	private ArmChairObject studyPlace;
	private vThirdPersonController tpc;

	private void Awake() {
		StartCoroutine(CheckPlayer());
		if (vGameController.instance) {
			// A respawned hero brings a new PlayerChecker, so the player is looked up again.
			vGameController.instance.OnReloadGame.AddListener(() => StartCoroutine(CheckPlayer()));
		}
	}

	private void Start() {

	}

	/// <summary>
	/// Runs when the hero dies and detaches the chair handlers, so that hero's PlayerChecker no
	/// longer changes studyPlace.
	/// </summary>
	private void Deactivate(GameObject player = null) {
		if (playerChecker) {
			playerChecker.addStudyPlaceAction -= FindStudyPlace;
			playerChecker.removeStudyPlaceAction -= RemoveStudyPlace;
		}
	}

	private void RemoveStudyPlace(ArmChairObject chair) {
		// A chair is released only if it is the current one and the player is not training. During
		// training the chair is kept even when PlayerChecker reports leaving it.
		if (studyPlace != null && chair.Equals(studyPlace) && !isPlayerTraining) {
			studyPlace = null;
			if (gameInterface) {
				gameInterface.SetActionButton(false);
			}
		}
	}

	private void FindStudyPlace(ArmChairObject chair) {
		// Captured chairs are ignored, and outside training a newly reported chair replaces the
		// old one.
		if (!isPlayerTraining && chair && !chair.isCaptured) {
			studyPlace = chair;
			if (gameInterface) {
				gameInterface.SetActionButton(true);
			}
		}
	}

	public void StartLearning() {
		if (tpc) {
			// Pressing during training abandons it: the countdown stops and no stats are given.
			if (isPlayerTraining) {
				if (trainingCoroutine != null) {
					StopCoroutine(trainingCoroutine);
				}
				standUpCoroutine = StartCoroutine(StandUpRoutine());
			} else if (studyPlace) {
				if (trainingCoroutine != null) {
					StopCoroutine(trainingCoroutine);
				}
				if (standUpCoroutine != null) {
					StopCoroutine(standUpCoroutine);
				}
				trainingCoroutine = StartCoroutine(SitDownAndTrain());
			}
		}
	}

	private IEnumerator CheckPlayer() {
		// The first wait comes before any lookup, so the hero is read no sooner than one second
		// after start or reload.
		yield return yi;
		while (vGameController.instance == null || vGameController.instance.currentController == null) {
			yield return yi;
		}
		tpc = vGameController.instance.currentController;
		tpc.onDead.AddListener(Deactivate);
		playerChecker = tpc.GetComponentInChildren<PlayerChecker>();
		if (playerChecker) {
			playerChecker.addStudyPlaceAction += FindStudyPlace;
			playerChecker.removeStudyPlaceAction += RemoveStudyPlace;
		}
	}

	private IEnumerator SitDownAndTrain() {
		isPlayerTraining = true;
		if (gameInterface) {
			gameInterface.SetPlayerElements(false);
			gameInterface.SetActionButton(false);
		}
		tpc.SitDown();
		if (studyPlace) {
			studyPlace.SetCaptured(tpc.transform);
		}
		yield return yiSitDown;
		if (studyPlace) {
			studyPlace.SetCaptured(tpc.transform);
		}
		if (gameInterface) {
			gameInterface.SetActionButton(true);
			gameInterface.SetPanelActive(true);
		}
		// Counts down in whole seconds. With trainingTimer 30 the label shows 30 down to 1 over 30
		// waits, and with 5.5 it shows 5.5, 4.5 and so on down to 0.5.
		for (float timer = trainingTimer; timer > 0f; timer--) {
			if (gameInterface) {
				gameInterface.SetText("Training: " + timer);
			}
			yield return yi;
		}
		if (gameInterface) {
			gameInterface.SetText("Successful training!");
		}
		// A completed session trades one ENDURANCE point for two HEALTH points and saves at once.
		if (PlayerController.Instance) {
			PlayerController.Instance.AddPlayerStats("HEALTH", 2);
			PlayerController.Instance.AddPlayerStats("ENDURANCE", -1);
			if (SaveManager.Instance) {
				SaveManager.Instance.SaveData();
			}
		}

		// isPlayerTraining stays true until the stand-up wait ends, so StartLearning cannot begin
		// a new session during it.
		standUpCoroutine = StartCoroutine(StandUpRoutine());
	}

	private IEnumerator StandUpRoutine() {
		if (gameInterface) {
			gameInterface.SetActionButton(false);
		}
		tpc.StandUp();
		yield return yiStandUp;
		// studyPlace still points at the freed chair, so a later StartLearning can seat the hero
		// there again without a new report.
		if (studyPlace) {
			studyPlace.FreeChair();
		}
		if (gameInterface) {
			gameInterface.SetPlayerElements(true);
			gameInterface.SetPanelActive(false);
		}
		isPlayerTraining = false;
	}
}

/*
 * Connects the hero's character controller to shops, save data, UI, sound and round events, and
 * keeps a single instance. Start subscribes to shop changes and applies the saved stat levels.
 * CheckGameController waits for vGameController, places the hero at the spawn point, and registers
 * reload listeners so the same setup runs again after each reload. Saved levels come from
 * SaveManager's current hero entry and are turned into values through
 * characteristicsShop.charaDict. Polling coroutines update health and stamina in the UI, play
 * warning sounds and enable the attack button, and PlayerDead drives the lose sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using System;

public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Set in Awake by the first instance; later instances destroy their own object.
	/// </summary>
	public static PlayerController Instance { get; private set; }
	public vThirdPersonController personController;
	public GameIntreface gameInterface;
	public ShopController ShopController;
	public PlayerStatManager playerStatManager;
	public Invector.vGameController gameController;
	public MinimapController minimapCtrl;
	
	WeaponShop weaponShop;
	CharacteristicsShop characteristicsShop;

	Coroutine checkCoroutine;
	Coroutine soundCoroutine;

    [HideInInspector]
    public vMeleeManager meleeManager;

    public Action playerDeadAction, startRoundAction, stopRoundAction;

	 /// <summary>
	 /// Filled by reference in WeaponShop.GetWeaponStats and reused on every weapon change.
	 /// </summary>
	 float[] tempDamages = new float[0];
	 float[] tempEndurance = new float[0];
	/// <summary>
	/// Base speeds copied once, through a JSON round trip that builds new objects, so that the
	/// SPEED multiplier always scales the original values and never compounds on values it already
	/// changed.
	/// </summary>
	vThirdPersonMotor.vMovementSpeed freeSpeedStart, strafeSpeedStart;

	[HideInInspector]
	public int currentHealthLevel;
	[HideInInspector]
	public int currentEnduranceLevel;

	/// <summary>
	/// Shared waits: 0.5 s for UI polling, 1 s for startup and death delays, 5 s for low-health and
	/// low-stamina warnings.
	/// </summary>
	readonly YieldInstruction yiCheck = new WaitForSeconds (0.5f);
	readonly YieldInstruction yiPause = new WaitForSeconds (1.0f);
	readonly YieldInstruction yiHealth = new WaitForSeconds(5);

	public Transform PlayerTransform {
		get {
			if (personController != null)
				return personController.transform;
			else
				return null;
		}
	}

	void Awake()
	{
		// The first instance wins, and any later PlayerController removes its whole GameObject.
		if (Instance != null)
		{
			Destroy (gameObject);
			return;
		}

		Instance = this;
        // Clearing the delegate first leaves LoseLevel as the only handler.
        LevelEvents.OnLoseLevel = null;
        LevelEvents.OnLoseLevel += LoseLevel;
    }

    /// <summary>
    /// Lowers health by its maximum, so it ends at zero or below. For example, 60 of 100 becomes
    /// -40.
    /// </summary>
    void LoseLevel() {
        if (vGameController.instance && vGameController.instance.currentController) {
            vGameController.instance.currentController.currentHealth -=
                vGameController.instance.currentController.maxHealth;
        }
    }

	/// <summary>
	/// Saved levels are applied right away, and the characteristics shop's name event reapplies a
	/// single stat whenever it changes.
	/// </summary>
	void Start()
	{
        if (ShopController != null)
        {
            if (ShopController.shopsDictionary.ContainsKey(ShopType.CHARACTERISTICS))
            {
                characteristicsShop = ((CharacteristicsShop)ShopController.shopsDictionary[ShopType.CHARACTERISTICS]);
				characteristicsShop.ChangeItemNameAction += SetPlayerStats;
				SetPlayerStats ("HEALTH");
				SetPlayerStats ("ENDURANCE");
				SetPlayerStats ("SPEED");
            }
            if (ShopController.shopsDictionary.ContainsKey(ShopType.WEAPON))
            {
                weaponShop = ((WeaponShop)ShopController.shopsDictionary[ShopType.WEAPON]);
                weaponShop.ChangeItemAction += SetWeaponAndStats;
            }
		}

		// vGameController.instance may not exist yet; CheckGameController waits for it.
		if (personController == null && vGameController.instance != null && vGameController.instance.currentController != null) {
			personController = vGameController.instance.currentController;
		}

        if (minimapCtrl) {
            ChangeHeroController.Instance.GetPersonControllerAction += minimapCtrl.SetPlayerTransform;
        }
        StartCoroutine (CheckGameController());
        if (gameInterface != null) StartCoroutine(CheckHealth());

        if (SoundManager.Instance) SoundManager.Instance.PlayOneShotSound(SoundType.START_GAME);
	}

    /// <summary>
    /// Runs once after the game controller is found and again on every reload, when the hero object
    /// may be new. Removing PlayerDead before adding it keeps exactly one subscription. Stopping
    /// the old sound coroutine keeps exactly one warning loop.
    /// </summary>
    void SetStartPosition() {
        if (gameController && gameController.currentController) {

            personController = gameController.currentController;

            personController.transform.position = gameController.spawnPoint.position;
            personController.transform.rotation = gameController.spawnPoint.rotation;

            personController.onDead.RemoveListener(PlayerDead);
            personController.onDead.AddListener(PlayerDead);

            if (soundCoroutine != null) {
                StopCoroutine(soundCoroutine);
                soundCoroutine = null;
            }

            soundCoroutine = StartCoroutine(CheckHealthAndStamina());

            SetPlayerStats("HEALTH");
            SetPlayerStats("ENDURANCE");
            SetPlayerStats("SPEED");
            SetStamina();
            SetStatManager(personController);
            if (startRoundAction != null) startRoundAction();

            if (minimapCtrl) minimapCtrl.SetPlayerTransform(personController);
        }
    }

    /// <summary>
    /// Polls once a second until vGameController exists. The reload listeners are added after the
    /// first setup and run in the order listed.
    /// </summary>
    IEnumerator CheckGameController() {
		if (gameController == null) {
			while (vGameController.instance == null) {
				yield return yiPause;
			}

			gameController = vGameController.instance;
		}
        SetStartPosition();

		gameController.OnReloadGame.AddListener (ReloadGameSetStats);
		gameController.OnReloadGame.AddListener (SetStamina);
        gameController.OnReloadGame.AddListener(SetGameInterface);
        gameController.OnReloadGame.AddListener(SetStartPosition);
    }

    void StopStaminaChecking()
    {
        if (checkCoroutine != null)
        {
            StopCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
    }

	/// <summary>
	/// Restarting rather than just starting keeps exactly one CheckStamina loop running.
	/// </summary>
	void SetStamina()
	{
        StopStaminaChecking();
        checkCoroutine = StartCoroutine(CheckStamina());
	}

	void PlayerDead(GameObject obj){
        if (playerDeadAction != null) playerDeadAction();

        if (gameInterface) gameInterface.SetGamePanel(false);
        if (SoundManager.Instance) SoundManager.Instance.PlayOneShotSound(SoundType.LOSE);
        if (KillPointsController.Instance) KillPointsController.Instance.DeathPlayer();

        if (AdsManager.Instance) AdsManager.Instance.Show("lose");
        if (WeaponController.Instance) WeaponController.Instance.EndRound();
        StartCoroutine(DeathAndViewLosePanel());

            MonoSingleton<AnalyticsPack.Analytics>.Instance.currentMenu = AnalyticsPack.Menu.LoseWindow;
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.Loselevel(-1);

        DeactivateAutofocus();
    }

    /// <summary>
    /// The 1 s wait delays the lose panel. The potion count comes from the first consumable named
    /// HEALTH POTION, or 0 if there is none. The score is 0 without KillPointsController.
    /// </summary>
    IEnumerator DeathAndViewLosePanel() {
        yield return yiPause;
        if (gameInterface.LosePanel) {
            int amount = 0;
            for (int i = 0; i < SaveManager.Instance.saveCell.Consumables.Length; i++) {
                if (SaveManager.Instance.saveCell.Consumables[i].name.Equals("HEALTH POTION")) {
                    amount = SaveManager.Instance.saveCell.Consumables[i].amount;
                    break;
                }
            }
            gameInterface.LosePanel.SetLosePanel(amount,
                KillPointsController.Instance ? KillPointsController.Instance.levelScore : 0);
        }
        if (MenuManager.Instance) MenuManager.Instance.SetMenuState(MenuState.WinLose);
    }

    void DeactivateAutofocus() {
        if (this.gameController.currentController != null) {
            this.gameController.currentController.GetComponent<vLockOn>().StopLockOnForcibly();
        }
    }

	/// <summary>
	/// Searches the hero's children for the stat manager, then reapplies the current hero's saved
	/// weapon so its stats match.
	/// </summary>
	void SetStatManager(vThirdPersonController tpc)
	{
		if (tpc != null)
		{
			playerStatManager = tpc.GetComponentInChildren<PlayerStatManager>();
            if (playerStatManager != null && SaveManager.Instance != null) {
                SetWeaponAndStats(SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentWeapon);
            }
		}
	}

	void ReloadGameSetStats() {
		// set stat manager
		playerStatManager = gameController.currentController.GetComponentInChildren<PlayerStatManager>();
    }

    void SetGameInterface() {
        if(gameInterface) {
            gameInterface.SetGamePanel(true);
            if(gameInterface.FocusButton) gameInterface.FocusButton.gameObject.SetActive(false);
        }
    }


	/// <summary>
	/// Only the first stat with a matching name changes, and an unknown name does nothing. The
	/// level is clamped to 0..10, so level 9 plus 3 gives 10. The data is saved and then the stat
	/// is reapplied.
	/// </summary>
	public void AddPlayerStats(string characteristicName, int points)
	{
		if (SaveManager.Instance != null) {
			int i = SaveManager.Instance.saveCell.CURRENT_HERO;
			for (int j = 0; j < SaveManager.Instance.saveCell.Heroes [i].stats.Count; j++) {
				if (SaveManager.Instance.saveCell.Heroes [i].stats [j].name.Equals (characteristicName)) {
					int val = SaveManager.Instance.saveCell.Heroes [i].stats [j].level;
					SaveManager.Instance.saveCell.Heroes [i].stats [j].level = Mathf.Clamp (val + points, 0, 10);
					SaveManager.Instance.SaveData ();
					SetPlayerStats (characteristicName);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless charaDict has this name. Level 0 uses baseValue and level n uses
	/// values[n-1], so level 3 reads values[2].
	/// </summary>
	void SetPlayerStats(string characteristicName)
	{
		if (characteristicsShop && SaveManager.Instance && characteristicsShop.charaDict.ContainsKey(characteristicName)) { 
			// This fallback looks on the hero object itself, not in its children.
			if (!playerStatManager && personController) {
				playerStatManager = personController.GetComponent<PlayerStatManager>();

			}
			int level = 0;
			int i = SaveManager.Instance.saveCell.CURRENT_HERO;
			for (int j = 0; j < SaveManager.Instance.saveCell.Heroes[i].stats.Count; j++) {
				if (SaveManager.Instance.saveCell.Heroes[i].stats[j].name.Equals (characteristicName)) {
					level = SaveManager.Instance.saveCell.Heroes[i].stats [j].level;
					switch (characteristicName) {
					case "HEALTH":
						if (playerStatManager) {
							playerStatManager.SetHealth (
								level > 0 ? 
								characteristicsShop.charaDict [characteristicName].values [level - 1]
							: characteristicsShop.charaDict [characteristicName].baseValue);
						}

						currentHealthLevel = level;
						break;
					case "ENDURANCE":
						if (playerStatManager) {
							playerStatManager.SetStamina (
								level > 0 ? 
								characteristicsShop.charaDict [characteristicName].values [level - 1]
							: characteristicsShop.charaDict [characteristicName].baseValue); }
					if (personController) {
						// Recovery grows by one unit per level: level 4 gives 14.
						personController.staminaRecoveryinUnits = 10f + level;
					}
					currentEnduranceLevel = level;
						break;
					case "SPEED":
						if (personController) {
							if (freeSpeedStart == null) {
								freeSpeedStart = JsonUtility.FromJson<vThirdPersonMotor.vMovementSpeed>(JsonUtility.ToJson(personController.freeSpeed));
							}

							if (strafeSpeedStart == null) {
								strafeSpeedStart = JsonUtility.FromJson<vThirdPersonMotor.vMovementSpeed>(JsonUtility.ToJson(personController.strafeSpeed));
							}

							// Each level adds 5%: level 10 gives 1.5 times the stored base speeds.
							float speedValue = 1 + 0.05f * level;

							personController.freeSpeed.runningSpeed = freeSpeedStart.runningSpeed * speedValue;
							personController.freeSpeed.rotationSpeed = freeSpeedStart.rotationSpeed * speedValue;
							personController.freeSpeed.sprintSpeed = freeSpeedStart.sprintSpeed * speedValue;
							personController.freeSpeed.walkSpeed = freeSpeedStart.walkSpeed * speedValue;

							personController.strafeSpeed.runningSpeed = strafeSpeedStart.runningSpeed * speedValue;
							personController.strafeSpeed.rotationSpeed = strafeSpeedStart.rotationSpeed * speedValue;
							personController.strafeSpeed.sprintSpeed = strafeSpeedStart.sprintSpeed * speedValue;
							personController.strafeSpeed.walkSpeed = strafeSpeedStart.walkSpeed * speedValue;
						}
						break;
					}
					break;
				}
			}
		}
	}

	public void SetWeaponAndStats(int newWeaponID) {

		// Nothing is applied without a weapon shop or when it has no stats for this weapon ID.
		// Damage falls back to 0 when there is no DAMAGE characteristic.
		if (weaponShop && weaponShop.GetWeaponStats(newWeaponID,ref tempDamages,ref tempEndurance)) {

			// The DAMAGE level maps to a value the same way as in SetPlayerStats: level 0 gives
			// baseValue, level n gives values[n-1].
			float baseDamage = 0;

			if (characteristicsShop != null && SaveManager.Instance != null && characteristicsShop.charaDict.ContainsKey("DAMAGE")) {
				int index = SaveManager.Instance.saveCell.CURRENT_HERO;
				int level = 0;

				for (int a = 0; a < SaveManager.Instance.saveCell.Heroes[index].stats.Count; a++) {
					if (SaveManager.Instance.saveCell.Heroes[index].stats[a].name.Equals("DAMAGE")) {
						level = SaveManager.Instance.saveCell.Heroes[index].stats[a].level;
						break;
					}
				}

				if (level > 0) {
					baseDamage = characteristicsShop.charaDict["DAMAGE"].values[level-1];
				}
				else {
					baseDamage = characteristicsShop.charaDict["DAMAGE"].baseValue;
				}
			}

			if (!playerStatManager && personController) {
				playerStatManager = personController.GetComponent<PlayerStatManager>();
			}

			// The stat arrays are set before the weapon ID is set.
			if (playerStatManager) {
				playerStatManager.SetStats(tempDamages, tempEndurance, baseDamage);
				playerStatManager.SetWeapon(newWeaponID);
			}
		}
	}

	/// <summary>
	/// Waits 1 s, then every 0.5 s sends health and stamina as fractions, so 30 of 120 health is
	/// sent as 0.25. A missing or dead hero is replaced by gameController's current one.
	/// </summary>
	IEnumerator CheckHealth() {
        yield return yiPause;
        while (true) {
            yield return yiCheck;
            if (personController == null || personController.isDead) {
                personController = gameController.currentController;
            }
            if (personController != null)
                gameInterface.SetHealthAndStamina(
                    personController.currentHealth / personController.maxHealth,
                    personController.currentStamina / personController.maxStamina);
        }
    }

    /// <summary>
    /// Clamped to -1..1 of maximum health, and the cast truncates toward zero. For example, 0.25
    /// with a maximum of 200 changes health by 50.
    /// </summary>
    public void AddHealthPercentage(float percentage) {
        percentage = Mathf.Clamp(percentage, -1, 1);
        if (gameController && vGameController.instance.currentController) {
            gameController.currentController.ChangeHealth((int)((vGameController.instance.currentController.maxHealth) * percentage));
        }
    }

    /// <summary>
    /// The cast truncates, so 7.9 units heals 7.
    /// </summary>
    public void AddHealthInUnits(float units) {
        if (gameController && vGameController.instance.currentController) {
            gameController.currentController.ChangeHealth((int)units);
        }
    }

    /// <summary>
    /// True only when the current hero exists and is below maximum health.
    /// </summary>
    public bool CheckPlayerHealthLevel() {
        return gameController && vGameController.instance.currentController && gameController.currentController.currentHealth < gameController.currentController.maxHealth;
    }

    /// <summary>
    /// While health is above zero, checks every second whether stamina covers the attack cost and
    /// enables the attack button to match. The loop ends on death, and SetStamina starts a new one
    /// on reload.
    /// </summary>
    IEnumerator CheckStamina() {
        personController = gameController.currentController;
        meleeManager = personController.GetComponent<vMeleeManager>();
        if (meleeManager != null)
        {
            while (personController.currentHealth > 0) {

                yield return yiPause;

                if (gameInterface) {
                    gameInterface.SetAttackButtonActive(meleeManager.GetAttackStaminaCost() <= personController.currentStamina);
                }
            }
        }
    }

	/// <summary>
	/// Every 5 s, plays a warning for health or stamina below 20% of its maximum, for example
	/// health 19 of 100. Both warnings can play in the same check.
	/// </summary>
	IEnumerator CheckHealthAndStamina()
    {
        while (true)
        {
            yield return yiHealth;
            if (personController == null || personController.isDead)
            {
                personController = gameController.currentController;
            }
            if (personController != null)
            {
                if (personController.currentHealth < 0.2f * personController.maxHealth)
                {
                    SoundManager.Instance.PlaySound(SoundType.LITTLE_HEALTH);
                }
                if (personController.currentStamina < 0.2f * personController.maxStamina)
                {
                    SoundManager.Instance.PlaySound(SoundType.LITTLE_ENDURANCE);
                }
            }
        }
	}
}

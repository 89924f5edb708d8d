/*
 * Spawns the hero for the current save slot at the game controller's spawn point and hands that
 * hero to the other scene controllers. Awake picks the prefab from HeroesPrefabs using the saved
 * skin index, then instantiates and activates it. CheckElements then reads
 * GameController.currentController and writes it into the player, target, chest and bot
 * controllers, and into the Invector static instance and camera. ReloadGame only refreshes the
 * cached hero reference. Start passes the cached hero to GetPersonControllerAction subscribers.
 */
using System;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Invector;
using UnityEngine.Events;

public class ChangeHeroController : MonoBehaviour
{
    public Action<vThirdPersonController> GetPersonControllerAction; 
    
    [Header("Controllers:")]
    public vGameController      GameController;
    public PlayerController     PlayerCtrl;
    public TargetController     TargetCtrl;
    public ChestsController     ChestsCtrl;
    public BotsController       BotsCtrl;
    public MenuManager          MenuCtrl;

    [Header("Hero prefab's:")]
    public GameObject           HeroPrefab;
    public GameObject[]         HeroesPrefabs;

    // privates
    private vThirdPersonController  currentHeroController;

    public static ChangeHeroController Instance { get; private set; }

    private void Awake()
    {
        // save current instance
        Instance = this;

        // pre init skin
        if (HeroesPrefabs.Length > 0 && SaveManager.Instance)
        {
            // The skin is read from the hero selected by CURRENT_HERO, and an out-of-range skin
            // index keeps the HeroPrefab set in the inspector.
            int currentSkin = SaveManager.Instance.saveCell.Heroes[SaveManager.Instance.saveCell.CURRENT_HERO].currentSkin;
            if (currentSkin >= 0 && currentSkin < HeroesPrefabs.Length)
            {
                HeroPrefab = HeroesPrefabs[currentSkin];
            }
        }
        
        if (GameController && HeroPrefab && SaveManager.Instance)
        {
            // The spawned instance is not kept here; CheckElements takes the hero from
            // GameController.currentController instead.
            Transform heroTransform = Instantiate(HeroPrefab, GameController.spawnPoint.position, GameController.spawnPoint.rotation)
                .GetComponent<Transform>();
        
            vThirdPersonController heroController = heroTransform.GetComponent<vThirdPersonController>();
            heroController.gameObject.SetActive(true);
        
            GameController.OnReloadGame.AddListener(ReloadGame);
            // A bought resurrection (MenuManager.ContinueGame) brings a new hero from HeroPrefab.
            if (MenuCtrl) MenuCtrl.continueGameAction += GameController.Respawn;
            SetHeroSkin();
        }
        
        CheckElements();
    }

    private void ReloadGame()
    {
        // Only the cached reference is refreshed here, and the other controllers are not rewired
        // by this method.
        if (GameController != null)
        {
            currentHeroController = GameController.currentController;
        }
    }

    private void CheckElements()
    {
        if (currentHeroController == null)
        {
            currentHeroController = GameController.currentController;
        }
        
        
        if (currentHeroController != null)
        {
            // Deactivating the hero and activating it again below runs its OnDisable and OnEnable
            // around the rewiring.
            currentHeroController.gameObject.SetActive(false);
        }
        
        if (currentHeroController)
        {
            // Removed first: Awake comes here twice (through SetHeroSkin and directly).
            currentHeroController.onDead.RemoveListener(GameController.OnCharacterDead);
            currentHeroController.onDead.AddListener(GameController.OnCharacterDead);
            
            currentHeroController.gameObject.SetActive(true);

            // set elements
            GameController.currentController    = currentHeroController;
            GameController.currentPlayer        = currentHeroController.gameObject;
        }

        // This assignment runs even when no hero was found, so GameController always holds the
        // prefab chosen for the saved skin.
        GameController.playerPrefab         = HeroPrefab;
        if (currentHeroController)
        {
            if (PlayerCtrl)
            {
                PlayerCtrl.playerStatManager = currentHeroController.GetComponent<PlayerStatManager>();
                PlayerCtrl.personController  = currentHeroController;
            }
            
            if (TargetCtrl)
            {
                TargetCtrl.LockOn = currentHeroController.GetComponent<vLockOn>();
                TargetCtrl.FindLockOn();
            }
            
            if (ChestsCtrl)
            {
                ChestsCtrl.PlayerTransform = currentHeroController.transform;
            }
            
            if (BotsCtrl)
            {
                BotsCtrl.playerTransform = currentHeroController.transform;
            }
            
            // Overwrites the Invector static instance and the camera target so that they follow
            // this hero rather than any earlier one.
            vThirdPersonController.instance = currentHeroController;
            vThirdPersonCamera.instance.SetTarget(currentHeroController.transform);
        }
    }

    private void SetHeroSkin()
    {
        if (GameController == null)
        {
            return;
        }

        CheckElements();
    }

    /// <summary>
    /// Raised at Start, not in Awake, so listeners that subscribe in their Start (PlayerController,
    /// made before this in the scene) hear it.
    /// </summary>
    private void Start()
    {
        if (GetPersonControllerAction != null)
        {
            // currentHeroController can be null if GameController had no current controller.
            GetPersonControllerAction(currentHeroController);
        }
    }
}

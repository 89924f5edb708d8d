// Part of the stand-in for the Invector character-controller asset: the scene's player bookkeeping and respawn.
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;

namespace Invector
{
    public class vGameController : MonoBehaviour
    {
        static vGameController current;

        public vThirdPersonController currentController;
        public GameObject currentPlayer;
        public Transform spawnPoint;
        public GameObject playerPrefab;
        /// <summary>Raised after Respawn has put a new player in the scene.</summary>
        public UnityEvent OnReloadGame = new UnityEvent();

        /// <summary>The scene's game controller (looked up when it has not woken yet).</summary>
        public static vGameController instance
        {
            get
            {
                if (current == null) current = FindObjectOfType<vGameController>();
                return current;
            }
        }

        void Awake()
        {
            if (current == null) current = this;
            if (currentController == null)
            {
                currentController = FindObjectOfType<vThirdPersonController>();
                if (currentController != null) currentPlayer = currentController.gameObject;
            }
        }

        /// <summary>
        /// Listens to the player's onDead. The game ends the round itself (its lose panel), so a
        /// death starts nothing here; Respawn brings a player back when the game asks for it.
        /// </summary>
        public void OnCharacterDead(GameObject character)
        {
        }

        /// <summary>
        /// Puts a new player from playerPrefab at the spawn point in place of the old one, makes it
        /// the current controller and raises OnReloadGame.
        /// </summary>
        public void Respawn()
        {
            if (playerPrefab == null) return;
            GameObject old = currentPlayer;
            // Cleared first, so the new player's scripts that look up the current controller as
            // they wake find the new one, not the dead one still in the scene.
            currentController = null;
            currentPlayer = null;
            Vector3 position = spawnPoint != null ? spawnPoint.position : Vector3.zero;
            Quaternion rotation = spawnPoint != null ? spawnPoint.rotation : Quaternion.identity;
            GameObject player = Instantiate(playerPrefab, position, rotation);
            player.SetActive(true);
            if (old != null && old != player) Destroy(old);

            currentPlayer = player;
            currentController = player.GetComponent<vThirdPersonController>();
            vThirdPersonController.instance = currentController;
            if (currentController != null) currentController.onDead.AddListener(OnCharacterDead);
            if (vThirdPersonCamera.instance != null) vThirdPersonCamera.instance.SetTarget(player.transform);
            OnReloadGame.Invoke();
        }
    }
}

/*
 * Keeps the player's kill points and boss points for a run and converts them to money on death.
 * AddPoints clamps the total at zero and pushes it to addPointsEvent, which Awake wires to the
 * penalty panel. A coroutine waits for the game controller's current hero. Then, each second, it
 * counts down either the after-damage grace timer or a 60-second idle timer that costs one point
 * when it runs out. DeathPlayer pays out the points valued at onePointPrice and the boss points
 * valued at bossPointPrice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KillPointsController : MonoBehaviour
{
    [Header("UI:")]
    public PenaltyPointsUI                PenaltyUI;

    [Range(0, 200)]
    public int                            onePointPrice  = 100;
    
    [Range(0, 1000)]
    public int                            bossPointPrice = 550;
    
    public Action<int>                    addPointsEvent;
    
    private int                           points;
    private int                           bossPoints;
    private YieldInstruction              yi = new WaitForSeconds(1);
    private Coroutine                     checkCoroutine;
    private float                         timerDamage;
    [HideInInspector] public int          levelScore;
    
    public static KillPointsController Instance { get; private set; }

    [Range(0, 30)]
    public float                          timerAfterDamage = 15.0f;

    public int Points
    {
        get { return points;}
    }

    private void Awake()
    {
        Instance = this;

        if (PenaltyUI)
        {
            PenaltyUI.ActivatePanel();
            addPointsEvent += PenaltyUI.SetPenaltyPoints;
            // Pushes 0 so the panel shows a starting value before any points arrive.
            addPointsEvent(0);
        }
    }

    private void Start()
    {
        
        
        if (vGameController.instance)
        {
            checkCoroutine = StartCoroutine(CheckCoroutine());
            vGameController.instance.OnReloadGame.AddListener(ReloadGame);
        }
    }

    /// <summary>
    /// A bought resurrection hands a new hero on: the points panel shows again and the idle loop
    /// follows the new hero.
    /// </summary>
    private void ReloadGame()
    {
        if (PenaltyUI)
        {
            PenaltyUI.ActivatePanel();
        }
        checkCoroutine = StartCoroutine(CheckCoroutine());
    }

    public void AddPoints(int add)
    {
        // A negative add lowers the count but never below zero; for example, 2 points with
        // AddPoints(-5) give 0.
        points += add;
        if (points < 0)
        {
            points = 0;
        }

        if (addPointsEvent != null)
        {
            addPointsEvent(points);
        }
    }

    public void AddBossPoints(int add)
    {
        bossPoints += add;
    }

    public void DeathPlayer()
    {
        if (MoneyController.Instance)
        {
            // For example, 3 points and 1 boss point at the default prices give 3*100 + 1*550 =
            // 850.
            levelScore = points * onePointPrice + bossPoints * bossPointPrice;
            MoneyController.Instance.AddMoney(levelScore);
            // Paid once: a resurrected hero's next death pays only the points won since.
            ClearPoints();
        }

        if (PenaltyUI)
        {
            PenaltyUI.DeactivatePanel();
        }
    }

    public void ClearPoints()
    {
        AddPoints(-points);
        bossPoints = 0;
    }
    
    private IEnumerator CheckCoroutine()
    {
        // Polls once a second until a hero exists.
        while (!vGameController.instance.currentController)
        {
            yield return yi;
        }
        
        vThirdPersonController personCtrl = vGameController.instance.currentController;
        personCtrl.onReceiveDamage.AddListener(TakeDamage);
        
        float timer = 60;
        
        while (!personCtrl.isDead)
        {
            yield return yi;
            if (timerDamage > 0)
            {
                // Each tick uses up one second of grace, so with timerAfterDamage at 15 a hit
                // pauses the idle countdown for about 15 seconds.
                timerDamage--;
            }
            else
            {
                // The idle timer is only paused during grace, not reset, so it resumes from where
                // it stopped.
                timer--;
                if (timer <= 0)
                {
                    timer = 60;
                    AddPoints(-1);    
                }
            }
        }
    }

    private void TakeDamage(vDamage dmg)
    {
        // Each hit restarts the grace period at its full value rather than adding to what is left.
        timerDamage = timerAfterDamage;
    }
}

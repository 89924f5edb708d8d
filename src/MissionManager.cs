/*
 * Runs the active mission of a round. Awake builds name-keyed tables of the mission templates and
 * of the balance sheet's mission data, then starts either the mission chosen in the shop or a
 * random one. MissionObject reports progress through CheckMissionStep: for ordered templates only
 * the current step advances, otherwise every eligible step of the reported type advances, and
 * StepCompleteAction and MissionCompleteAction are raised when steps or the mission finish.
 * StartMission points MissionCompleteAction at CompleteMission, which pays the reward and shows
 * the win screen. ViewMissionData refreshes MissionsPanel when the panel opens and after reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    [Header("Gameplay parameters:")]
    [Tooltip("Infinite game or one mission complete for win in current round")]
    public bool isInfiniteMissions = false;

    [Header("Missions templates:")]
    public MissionTemplate[] MissionsPrefabs;
    public MissionTemplate[] ExtraMissionsPrefabs;

    [Header("Current mission:")]
    public Mission currentMission;    
    /// <summary>
    /// Holds the step count of the current template and is set whenever a mission is generated.
    /// CheckObject and the unordered progress loop both iterate over it.
    /// </summary>
    private int missionStepsCount = 0;

    [Header("Missions UI:")]
    public MissionsPanel missionPanel;

    [Header("Missions sounds:")]
    public AudioClip stepSoundComplete;
    public AudioClip missionSoundComplete;

    public Action MissionCompleteAction;
    /// <summary>
    /// Receives the index of the step that was just completed.
    /// </summary>
    public Action<int> StepCompleteAction;

    private List<Mission> subMissionsList = new List<Mission>();
    public Dictionary<string, MissionTemplate> missionsDictionary = new Dictionary<string, MissionTemplate>();
    public Dictionary<string, MissionCloudData> cloudDictionary = new Dictionary<string, MissionCloudData>();

    [Header("Mission key:")]
    public Invector.vWaypointArea waypointArea;
    public Transform missionKey;

    public static MissionManager Instance { get; private set; }

    private void Awake()
    {
        // A second manager destroys its own GameObject and leaves the first one registered.
        if(Instance!=null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
                
        for (int i = 0; i < MissionsPrefabs.Length; i++)
        {
            // Dictionary.Add throws on a duplicate MissionName, which stops the rest of Awake.
            missionsDictionary.Add(MissionsPrefabs[i].MissionName, MissionsPrefabs[i]);
        }

        // The missions the shop sells, from the balance book's missions sheet.
        MissionCloudData[] cloudData = CloudBalance.ReadSheet<MissionCloudData>(CloudBalance.CloudBalanceId, SheetsManager.Instance && SheetsManager.Instance.sheetsList ? SheetsManager.Instance.sheetsList.MissionsSheet : "missions");
        for (int i = 0; cloudData != null && i < cloudData.Length; i++)
        {
            cloudDictionary.Add(cloudData[i].name, cloudData[i]);
        }

        if(missionPanel)
        {
            // Each time the panel is enabled, it asks for fresh progress rows.
            missionPanel.openPanelAction += ViewMissionData;
        }

        if (MissionsPrefabs.Length > 0)
        {
            // The mission started from the missions shop (Shop.SetItem keeps its name), else a
            // random one; the choice is cleared once read, so it serves only the start that made it.
            string chosenMission = PlayerPrefs.GetString(ShopType.MISSIONS + "_changedItem");
            PlayerPrefs.SetString(ShopType.MISSIONS + "_changedItem", string.Empty);
            if (missionsDictionary.ContainsKey(chosenMission)) GenerateMission(chosenMission);
            else GenerateRandomMission();

            ViewMissionData();
        }
    }

    private void ViewMissionData()
    {
        if (currentMission != null && missionPanel)
        {
            List<MissionSteps> missionList = new List<MissionSteps>();

            int stepsCount = currentMission.template.steps.Count;

            MissionSteps step;

            for (int i = 0; i < stepsCount; i++)
            {
                step = new MissionSteps();
                step.description = currentMission.template.steps[i].Description;
                // Progress reads as done/needed, for example "1/3" after one of three targets.
                step.progress = currentMission.stepsProgress[i] +"/"+ currentMission.template.steps[i].Count;
                missionList.Add(step);
            }

            missionPanel.SetMission(missionList);
        }
    }

    public bool CheckObject(MissionObject targetObject)
    {
        if(targetObject)
        {
            // Only the template name is uppercased, so a match needs objectName to be uppercase
            // already. Finished steps and steps of another type are skipped, while order and
            // prevStepsForCompleted are not considered here.
            for (int i = 0; i < missionStepsCount; i++)
            {                
                if (currentMission.template.steps[i].StepType == targetObject.type && currentMission.stepsProgress[i] < currentMission.template.steps[i].Count)
                {
                    int targetsCount = currentMission.template.steps[i].Targets.Length;

                    String targName;

                    for (int j = 0; j < targetsCount; j++)
                    {
                        targName = currentMission.template.steps[i].Targets[j].objectName.ToUpper();

                        if(targName.Equals(targetObject.objectName))
                        {
                            return true;                            
                        }                      
                    }
                }
            }
        }

        return false;
    }

    public bool CheckMissionStep(TargetType type, MissionObject targetObject = null)
    {
        if (currentMission!=null)
        {
            // Ordered missions only accept progress for the current step, and none past the last
            // one; the object's name is not checked here.
            if(currentMission.template.inOrder)
            {
                int step = currentMission.currentStep;

                if (step < currentMission.template.steps.Count && currentMission.template.steps[step].StepType == type)
                {
                    currentMission.stepsProgress[step]++;
                    // stepsProgress feeds the panel, while stepCount is the counter tested against
                    // the step's Count and reset for each new step.
                    currentMission.stepCount++;

                    // Example: a step that needs 3 completes on the third report;
                    // StepCompleteAction(step) fires, then either the mission ends or currentStep
                    // moves on with stepCount back at 0.
                    if (currentMission.stepCount >= currentMission.template.steps[step].Count)
                    {
                        if (StepCompleteAction != null)
                        {
                            StepCompleteAction(step);
                        }

                        step++;
                        if (step >= currentMission.template.steps.Count)
                        {
                            // Setting currentStep past the last index makes later reports fail the
                            // bound check above, so a finished ordered mission accepts no more
                            // progress.
                            currentMission.currentStep = step;

                            if (MissionCompleteAction != null)
                            {
                                MissionCompleteAction();
                            }
                            
                            if (SoundManager.Instance && missionSoundComplete)
                            {
                                SoundManager.Instance.PlaySound(missionSoundComplete);
                            }

                            // This returns before ViewMissionData, so the panel is not refreshed
                            // for the final report.
                            return true;
                        }
                        else
                        {
                            currentMission.stepCount = 0;
                            currentMission.currentStep = step;

                            if (SoundManager.Instance && stepSoundComplete)
                            {
                                SoundManager.Instance.PlaySound(stepSoundComplete);
                            }
                        }
                    }

                    ViewMissionData();

                    return true;
                }
            }
            else
            {
                bool hasCompltedStep = false;
                bool hasProgress = false;

                bool isPossibleStep;

                // Every unfinished step of the reported type can advance in the same call, so one
                // object can count toward several steps.
                for (int step = 0; step < missionStepsCount; step++)
                {
                    if (currentMission.template.steps[step].StepType == type && currentMission.stepsProgress[step] < currentMission.template.steps[step].Count)
                    {
                        isPossibleStep = true;

                        // This gates the step until every earlier step is full; step 0 has nothing
                        // to wait for.
                        if(currentMission.template.steps[step].prevStepsForCompleted && step>0)
                        {
                            for(int i=0; i<step; i++)
                            {
                                if (currentMission.stepsProgress[i] < currentMission.template.steps[i].Count)
                                {
                                    isPossibleStep = false;
                                    break;
                                }
                            }
                        }

                        // Without an object, any report of the right type counts; with one, its
                        // name must match one of the step's targets, ignoring case.
                        if(isPossibleStep && targetObject!=null)
                        {                               
                            string targName = targetObject.objectName.ToUpper();
                            int targetsCount = currentMission.template.steps[step].Targets.Length;
                            bool hasTarget = false;

                            for (int i = 0; i < targetsCount; i++)
                            {
                                if (currentMission.template.steps[step].Targets[i].objectName.ToUpper().Equals(targName))
                                {
                                    hasTarget = true;
                                    break;                                   
                                }
                            }

                            isPossibleStep = hasTarget;
                        }

                        if (isPossibleStep)
                        {                                
                            currentMission.stepsProgress[step]++;
                            hasProgress = true;


                            if (currentMission.stepsProgress[step] >= currentMission.template.steps[step].Count)
                            {
                                if (StepCompleteAction != null)
                                {
                                    StepCompleteAction(step);
                                }

                                hasCompltedStep = true;
                            }
                        }
                    }
                }

                // Completion is checked only when this call finished a step, since otherwise no
                // step became full. This branch plays no sounds.
                if (hasCompltedStep)
                {
                    bool hasCompletedMission = true;
                    
                    for (int i = 0; i < missionStepsCount; i++)
                    {
                        if (currentMission.stepsProgress[i] < currentMission.template.steps[i].Count)
                        {
                            hasCompletedMission = false;
                            break;
                        }
                    }

                    if(hasCompletedMission)
                    {
                        if (MissionCompleteAction != null)
                        {
                            MissionCompleteAction();
                        }
                    }
                }
                
                ViewMissionData();

                // Returns whether any step advanced, even when none was completed.
                return hasProgress;
            }

            // Reached when an ordered mission's current step is of another type or lies past the
            // end.
            return false;
        }

        return false;
    }

    public void ResetMission(bool isGenerateRandomMission = false)
    {
        // With no mission yet, a random one is generated whatever the flag says.
        if(isGenerateRandomMission || currentMission == null)
        {
            GenerateRandomMission();
        }
        else if(currentMission != null)
        {            
            // Only the ordered counters return to 0; stepsProgress keeps its counts and no new key
            // is spawned.
            currentMission.currentStep = 0;
            currentMission.stepCount = 0;
        }
    }

    public void GenerateRandomMission()
    {         
        currentMission = new Mission();
        // Awake calls this only when MissionsPrefabs is not empty.
        currentMission.template = MissionsPrefabs.RandomItem();
        missionStepsCount = currentMission.template.steps.Count;

        currentMission.stepsProgress = new int[missionStepsCount];

        for (int i = 0; i < currentMission.stepsProgress.Length; i++)
        {
            currentMission.stepsProgress[i] = 0;
        }

        StartMission();
    }

    /// <summary>
    /// Spawns the key of a key step and hands the win to the new mission, drawn or chosen.
    /// </summary>
    private void StartMission()
    {
        foreach(Step lStep in currentMission.template.steps)
        {
            // Only the first CAPTURE step whose description mentions "key" is considered, and the
            // loop stops there even when no key can be spawned.
            if(lStep.StepType == TargetType.CAPTURE && lStep.Description.ToLower().Contains("key"))
            {
                if(missionKey && waypointArea && waypointArea.waypoints.Count > 0)
                {
                    // One key is placed half a unit above a random waypoint of waypointArea.
                    Instantiate(missionKey, waypointArea.GetRandomWayPoint().transform.position + Vector3.up * 0.5f, missionKey.rotation);
                }

                break;
            }
        }

        // Clearing first drops any earlier subscribers, so a handler must subscribe after the
        // mission starts to stay attached.
        MissionCompleteAction = null;
        MissionCompleteAction += CompleteMission;
    }
    
    public void GenerateMission(string name)
    {         
        currentMission = new Mission();
        currentMission.template = null;

        string lowName = name.ToLower();

        // Lookup is by lowercase name, so only templates whose MissionName is lowercase can be
        // found. An unknown name leaves no current mission.
        if (missionsDictionary.ContainsKey(lowName))
        {
            currentMission.template = missionsDictionary[lowName];
            currentMission.stepsProgress = new int[currentMission.template.steps.Count];
            missionStepsCount = currentMission.stepsProgress.Length;
            StartMission();
        }
        else
        {
            currentMission = null;
            missionStepsCount = 0;
        }
    }

    public void CompleteMission()
    {
        // Nothing happens unless both GameIntreface and MenuManager exist, so without them the
        // reward is neither shown nor paid.
        if(currentMission!=null && GameIntreface.Instance && MenuManager.Instance)
        {
            if(GameIntreface.Instance.LosePanel)
            {
                // The template's money is shown on the win panel and added to the balance, then
                // the menu switches to the win/lose state.
                GameIntreface.Instance.LosePanel.SetWinPanel(currentMission.template.money);
            }

            if(MoneyController.Instance)
            {
                MoneyController.Instance.AddMoney(currentMission.template.money);
            }

            MenuManager.Instance.SetMenuState(MenuState.WinLose);
        }
    }

    public bool FindTarget(MissionObject objectForFind)
    {
        if(currentMission!=null)
        {
            // Names are compared exactly, including case. Only unfinished steps count, whatever
            // their type and whether or not earlier steps are done.
            int stepsCount = currentMission.template.steps.Count;

            for(int i=0; i<stepsCount; i++)
            {
                if (currentMission.stepsProgress[i] < currentMission.template.steps[i].Count)
                {
                    foreach(MissionObject targetObject in currentMission.template.steps[i].Targets)
                    {
                        if(objectForFind.objectName.Equals(targetObject.objectName))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

}

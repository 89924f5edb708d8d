/*
 * Mission definition asset made from the editor's Create menu, holding name, description, money,
 * icon, an ordering flag, a step list and a reward list. Step and Reward are serializable nested
 * data edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The order value places this entry within the Create asset menu.
/// </summary>
[CreateAssetMenu(fileName = "Mission", menuName = "Create new mission template", order = 1001)]
public class MissionTemplate : ScriptableObject {
   public string MissionName;
	public string MissionDescription;
	public int money;
	public Sprite Icon;
	public bool inOrder = false;

	public List<Step> steps;
	public List<Reward> rewards;
}

[System.Serializable]
public class Step{
	public bool prevStepsForCompleted = false;
	[Header("Target prefabs:")]
	public bool onlyOneTarget;
	public MissionObject[] Targets;
	[Header("Step description:")]
	public string Description;
	[Header("Action type:")]
	public TargetType StepType;
	[Header("How many times you need to complete step:")]
	public int Count;
	[Header("Time for this step:")]
	public float Seconds;
	[Header("Spawn points:")]
	public Transform[] SpawnPoints;
}

[System.Serializable]
public class Reward{
	public string rewardName;
	public int count;
}

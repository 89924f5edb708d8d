/*
 * Plain data for one mission: template, step counters, reward and per-step progress.
 */
using UnityEngine;

public class Mission {
   public MissionTemplate template;
	public int currentStep;
	public int stepCount;
	public int reward;
	public int[] stepsProgress;
}

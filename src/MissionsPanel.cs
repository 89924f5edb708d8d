/*
 * Shows the current mission's steps as a list of MissionItem rows, reusing rows across calls and
 * cloning more from a template item when needed. Enabling the panel fires openPanelAction, which
 * MissionManager uses to push fresh rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsPanel : MonoBehaviour
{
    public GridLayoutGroup GridLayout;
    public MissionItem ItemPrefab;

    private MissionItem tempItemPrefab;

    public List<MissionItem> itemList = new List<MissionItem>();

    public Action openPanelAction;

    private void Awake()
    {
        if (ItemPrefab)
        {
            // The template stays hidden, and each clone is switched on individually.
            ItemPrefab.gameObject.SetActive(false);
        }        
    }

    private void OnEnable()
    {
        if (openPanelAction != null)
        {
            openPanelAction();
        }
    }

    public void SetMission(List<MissionSteps> missionStepsList)
    {
        int stepsCount = missionStepsList.Count;

        // An empty list changes nothing and leaves the earlier rows visible.
        if(stepsCount>0)
        {
            int itemsCount = itemList.Count;

            // With 5 rows and 3 steps, rows 3 and 4 are hidden and rows 0 to 2 are refilled.
            if(itemsCount>stepsCount)
            {
                for(int i = stepsCount; i<itemsCount; i++)
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < stepsCount; i++)
            {
                if (i >= itemsCount)
                {                    
                    // Clones go under GridLayout when it is set, otherwise beside the template
                    // under its parent.
                    tempItemPrefab = Instantiate(ItemPrefab, (GridLayout) ? GridLayout.transform : ItemPrefab.transform.parent);
                    tempItemPrefab.SetMission(missionStepsList[i].description, missionStepsList[i].progress);
                    tempItemPrefab.gameObject.SetActive(true);
                    itemList.Add(tempItemPrefab);
                }else
                {
                    itemList[i].gameObject.SetActive(true);
                    itemList[i].SetMission(missionStepsList[i].description, missionStepsList[i].progress);
                }
            }
        }

    }
}

/*
 * One row of the missions panel: SetMission writes a step's description and its progress into the
 * two Text fields, and skips either field when it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour
{
    public Text DescText;
    public Text ProgressText;
        
    public void SetMission(string desc, string progress)
    {
        SetDesc(desc);
        SetProgress(progress);
    }

    public void SetDesc(string desc)
    {
        if (DescText)
        {
            DescText.text = desc;
        }
    }
    
    public void SetProgress(string progress)
    {
        if (ProgressText)
        {
            ProgressText.text = progress;
        }
    }    
}

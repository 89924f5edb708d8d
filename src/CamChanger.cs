/*
 * Cycles a SmoothFollow camera through targets, wrapping from the last back to the first.
 */
using UnityEngine;

public class CamChanger : MonoBehaviour
{

    public Transform[] targets;
    public SmoothFollow smoothFollow;

    public int index = 0;
    // Start is called before the first frame update
    void Start()
    {
        SetCam();
    }

    public void ChangeCam()
    {        
        index++;
        SetCam();
    }

    void SetCam()
    {
        if( index >= targets.Length) index = 0;

        smoothFollow.target = targets[index];

        // Index 0 follows with wall clipping and damping, index 1 without; any other index keeps
        // the previous settings.
        switch(index)
        {
            case 0:
                smoothFollow.useWallClip = true;
            smoothFollow.useDamping = true;
                break;
            case 1:
                smoothFollow.useWallClip = false;
            smoothFollow.useDamping = false;
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}

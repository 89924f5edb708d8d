using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour
{//Script for ability button's image with is rotating cooldown. Must be was put to Icon component of Ability_??? prefab

    public float timer;			//cd timer (end time)

    public float duration;		//cd duration

    public float startTimer;	//cd start time

    public int water;			//additional data (usually not used but exist)

    public int energy;			//additional data (usually not used but exist)

    private Button button;
    public float CD_multiplier = 1;

    private void Start()
    {
        // The Button must be on the parent of this icon.
        button = transform.parent.GetComponent<Button>();
    }

    private void LateUpdate()
    {//update button interactable state and timer
        if (timer > Time.time)
        {
            GetComponent<Image>().enabled = true;
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
        // Fill runs from 1 down to 0 over the cooldown and goes negative once it expires, which
        // the Image clamps. It is never filled before the first SetTimer, because duration is 0
        // and the division gives NaN.
        GetComponent<Image>().fillAmount = (timer - Time.time) / duration;
    }

    public void SetTimer(float xTime)
    {
        // With a multiplier of 0.5, a 10 s ability has a 5 s cooldown.
        duration = xTime * CD_multiplier;

        startTimer = Time.time;
        timer = (Time.time) + duration;
    }
}

/*
 * Trigger volume that records each living pupil entering it once and passes each new arrival to
 * pupilInTriggerAction. A pupil that leaves is dropped from the list, so its next entry is
 * reported again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PupilSorter : MonoBehaviour
{
    public Action<Pupil> pupilInTriggerAction;

    List<Pupil> pupilsList = new List<Pupil>();

    void Awake()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        var pupil = other.GetComponent<Pupil>();
        if (pupil && pupil.currentHealth > 0 && !pupilsList.Contains(pupil))
        {
            pupilsList.Add(pupil);
            if (pupilInTriggerAction != null) pupilInTriggerAction(pupil);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var pupil = other.GetComponent<Pupil>();
        if (pupil && pupilsList.Contains(pupil))
        {
            pupilsList.Remove(pupil);
        }
    }
}

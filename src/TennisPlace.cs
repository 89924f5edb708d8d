/*
 * A place that lines pupils up on the formation line's waypoints, one pupil per waypoint, and
 * sends the overflow to random tennis court waypoints. Two dictionaries record which waypoint each
 * pupil holds, so RemovePupil frees a line slot for a later pupil. The shared pupils list holds
 * both groups.
 */
using Invector;
using System.Collections.Generic;
using UnityEngine;

public class TennisPlace : ObjectPlace
{
    int lineMax = 0;
    public vWaypointArea tennisCourtArea;
    public vWaypointArea formationLineArea;
    private Dictionary<Pupil, vWaypoint> pupilsDictionary = new Dictionary<Pupil, vWaypoint>();
    private Dictionary<Pupil, vWaypoint> formationDictionary = new Dictionary<Pupil, vWaypoint>();

    public override void Awake()
    {
        base.Awake();
        if (formationLineArea)
        {
            // lineMax is the number of line slots. Without a line area it stays zero and every
            // pupil goes to the court.
            lineMax = formationLineArea.waypoints.Count;
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void AddPupil(Pupil pupil)
    {
        // A pupil already placed here is skipped, so it keeps its slot.
        if (pupil && !pupils.Contains(pupil))
        {
            pupil.pupilState = PupilState.TennisCourt;
            // Fills the formation line in waypoint order until it is full, then sends further
            // pupils to random court waypoints. A new pupil takes the first line slot left free.
            if (formationLineArea && lineMax > 0 && formationDictionary.Count < lineMax)
            {
                pupil.pathArea = formationLineArea;
                // Find returns the first waypoint held by no pupil, and ContainsValue scans every
                // entry for each candidate.
                vWaypoint wp = formationLineArea.waypoints.Find(w => !formationDictionary.ContainsValue(w));
                pupil.SetPoint(wp);
                formationDictionary.Add(pupil, wp);
                pupils.Add(pupil);
            }
            else if (tennisCourtArea && !pupilsDictionary.ContainsKey(pupil))
            {
                vWaypoint wp = tennisCourtArea.waypoints.RandomItem();
                pupil.pathArea = tennisCourtArea;
                pupil.SetPoint(wp);
                pupilsDictionary.Add(pupil, wp);
                pupils.Add(pupil);
            }
        }
    }

    public override void RemovePupil(Pupil pupil)
    {
        if (pupilsDictionary.ContainsKey(pupil))
        {
            pupilsDictionary.Remove(pupil);
        }

        // A pupil is only ever in one dictionary, but both are checked so either slot is freed.
        if (formationDictionary.ContainsKey(pupil))
        {
            formationDictionary.Remove(pupil);
        }
        pupils.Remove(pupil);
    }

    public override void CleanPupils()
    {
        // Clears slots and membership without touching the pupil objects themselves.
        pupilsDictionary.Clear();
        formationDictionary.Clear();
        pupils.Clear();
    }
}

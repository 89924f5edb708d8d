/*
 * A place that sends each pupil added to it to a random waypoint of the swimming pool area and
 * records that waypoint for the pupil.
 */
using Invector;
using UnityEngine;
using System.Collections.Generic;
public class SwimPool : ObjectPlace
{
    public vWaypointArea swimpoolArea;
    private Dictionary<Pupil, vWaypoint> pupilsDictionary = new Dictionary<Pupil, vWaypoint>();
    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void AddPupil(Pupil pupil)
    {
        // A pupil is added only once, and nothing is added without a pool area. pupilsMax is not
        // checked here, so the caller checks capacity.
        if (pupil && swimpoolArea && !pupilsDictionary.ContainsKey(pupil))
        {
            pupil.pupilState = PupilState.Swimpool;
            // Several pupils may draw the same waypoint.
            vWaypoint wp = swimpoolArea.waypoints.RandomItem();
            pupil.pathArea = swimpoolArea;
            pupil.SetPoint(wp);
            pupilsDictionary.Add(pupil, wp);
            pupils.Add(pupil);
        }
    }

    public override void RemovePupil(Pupil pupil)
    {
        if (pupilsDictionary.ContainsKey(pupil))
        {
            pupilsDictionary.Remove(pupil);
        }
        // The pupil is dropped from pupils even if it was never in the dictionary.
        pupils.Remove(pupil);
    }

    public override void CleanPupils()
    {
        pupilsDictionary.Clear();
        pupils.Clear();
    }
}

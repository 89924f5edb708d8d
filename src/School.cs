/*
 * Sends pupils to school. Each new pupil gets a random waypoint of schoolArea, which also becomes
 * its patrol area, and that waypoint is recorded per pupil until RemovePupil or CleanPupils drops
 * it.
 */
using Invector;
using System.Collections.Generic;
using UnityEngine;

public class School : ObjectPlace
{
    public vWaypointArea schoolArea;
    Dictionary<Pupil, vWaypoint> pupilsDictionary = new Dictionary<Pupil, vWaypoint>();

    public override void Awake()
    {

    }
    public override void Start()
    {
        base.Start();
    }

    public override void AddPupil(Pupil pupil)
    {
        // Nothing happens when there is no schoolArea or when the pupil is already recorded.
        if (pupil && schoolArea && !pupilsDictionary.ContainsKey(pupil))
        {
            pupil.pupilState = PupilState.School;
            var point = schoolArea.waypoints.RandomItem();
            pupil.pathArea = schoolArea;
            pupil.SetPoint(point);
            pupilsDictionary.Add(pupil, point);
            pupils.Add(pupil);
        }
    }

    public override void RemovePupil(Pupil pupil)
    {
        if (pupilsDictionary.ContainsKey(pupil)) pupilsDictionary.Remove(pupil);
        pupils.Remove(pupil);
    }
    public override void CleanPupils()
    {
        pupilsDictionary.Clear();
        pupils.Clear();
    }


}

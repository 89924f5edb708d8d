/*
 * Places pupils at a running track. The first pupils each claim a free waypoint of runningArea and
 * patrol its sub points; later pupils patrol a random waypoint of watchersArea. The two
 * dictionaries record which pupil holds which waypoint, so a runner's waypoint can be claimed
 * again once RemovePupil frees it.
 */
using Invector;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RunningPlace : ObjectPlace
{
    public vWaypointArea runningArea;
    public vWaypointArea watchersArea;

    Dictionary<Pupil, vWaypoint> runnersDictionary = new Dictionary<Pupil, vWaypoint>();
    Dictionary<Pupil, vWaypoint> watchersDictionary = new Dictionary<Pupil, vWaypoint>();

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Running waypoints are filled first, one runner per entry. Once runners equal the waypoint
    /// count, new pupils watch from a random watcher waypoint. A pupil already placed here is
    /// skipped, so it keeps its place.
    /// </summary>
    public override void AddPupil(Pupil pupil)
    {
        if (pupil && !pupils.Contains(pupil))
        {
            pupil.pupilState = PupilState.Stadium;
            if (runnersDictionary.Count >= runningArea.waypoints.Count)
            {
                vWaypoint point = watchersArea.GetRandomWayPoint();
                // Dictionary.Add throws on a duplicate key. The pupils check above keeps a listed
                // pupil from being added a second time.
                watchersDictionary.Add(pupil, point);
                pupils.Add(pupil);
                pupil.currentState = Invector.v_AIMotor.AIStates.PatrolWaypoints;
                pupil.pathArea = watchersArea;
                pupil.SetPoint(point);
            }
            else
            {
                foreach (var waypoint in runningArea.waypoints)
                {
                    // A waypoint already held by another runner is skipped, and the first free one
                    // goes to this pupil.
                    if (!runnersDictionary.ContainsKey(pupil) && !runnersDictionary.ContainsValue(waypoint))
                    {
                        runnersDictionary.Add(pupil, waypoint);
                        pupils.Add(pupil);
                        pupil.currentState = Invector.v_AIMotor.AIStates.PatrolSubPoints;
                        pupil.pathArea = runningArea;
                        pupil.SetPoint(waypoint);
                        break;
                    }
                }
            }
        }
    }

    public override void RemovePupil(Pupil pupil)
    {
        // Removing a runner frees its waypoint for the next AddPupil. An unknown pupil only passes
        // through pupils.Remove.
        if (runnersDictionary.ContainsKey(pupil)) runnersDictionary.Remove(pupil);
        if (watchersDictionary.ContainsKey(pupil)) watchersDictionary.Remove(pupil);
        pupils.Remove(pupil);
    }
    public override void CleanPupils()
    {
        runnersDictionary.Clear();
        watchersDictionary.Clear();
        pupils.Clear();
    }
}

// Part of the stand-in for the Invector character-controller asset: a set of waypoints AI patrol.
using System.Collections.Generic;
using UnityEngine;

namespace Invector
{
    public class vWaypointArea : MonoBehaviour
    {
        public List<vWaypoint> waypoints = new List<vWaypoint>();

        /// <summary>An area given no waypoints takes those among its children.</summary>
        void Awake()
        {
            if (waypoints.Count == 0) waypoints.AddRange(GetComponentsInChildren<vWaypoint>(true));
        }

        public List<vWaypoint> GetValidPoints()
        {
            return waypoints.FindAll(w => w != null && w.isValid);
        }

        public List<vPoint> GetValidSubPoints(vWaypoint waypoint)
        {
            return waypoint.subPoints.FindAll(p => p != null && p.isValid);
        }

        /// <summary>A valid waypoint drawn at random, or null when there is none.</summary>
        public vWaypoint GetRandomWayPoint()
        {
            List<vWaypoint> valid = GetValidPoints();
            return valid.Count > 0 ? valid[Random.Range(0, valid.Count)] : null;
        }
    }
}

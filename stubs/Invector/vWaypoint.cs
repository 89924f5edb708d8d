// Part of the stand-in for the Invector character-controller asset: a patrol waypoint with its sub points.
using System.Collections.Generic;

namespace Invector
{
    public class vWaypoint : vPoint
    {
        public List<vPoint> subPoints = new List<vPoint>();
        /// <summary>Whether the sub points are visited in random order rather than in turn.</summary>
        public bool randomPatrolPoint;
    }
}

/*
 * Spawns one titan per path at that path's first point, first the walkers from waypoints and then
 * the standers from stacionaryPoints. Each titan is handed its path's whole point list.
 */
using UnityEngine;

public class LocationMobsCreator : MonoBehaviour {
	[Header("Titan:")]
	public 	GameObject	TitanPrefab;
	
	[Header("Waypoints:")]
	public Pathes[]	waypoints;
	public Pathes[]	stacionaryPoints;
	
	void Awake()	{
		if(TitanPrefab)	{
			if(waypoints.Length > 0)	{
				for(int i = 0; i < waypoints.Length; i++)	{
					// Each path needs at least one point, because points[0] is read before
					// SetTitan. A prefab without a TitanController is still spawned but left
					// unset.
					TitanController tc = Instantiate(TitanPrefab, waypoints[i].points[0].position, Quaternion.identity).GetComponent<TitanController>();
					if(tc)	{
						tc.SetTitan(TitanType.WALKING, waypoints[i].points);
					}
				}
			}
			if(stacionaryPoints.Length > 0)	{
				for(int i = 0; i < stacionaryPoints.Length; i++)	{
					TitanController tc = Instantiate(TitanPrefab, stacionaryPoints[i].points[0].position, Quaternion.identity).GetComponent<TitanController>();
					if(tc)	{
						tc.SetTitan(TitanType.STANDING, stacionaryPoints[i].points);
					}
				}
			}
		}
	}
}

/*
 * Plain serializable records for totems: a cloud-side entry with name and amazon, and a local
 * entry pairing time with maxTime.
 */
using UnityEngine;

[System.Serializable]
public class TotemCloudData
{
    public string name;
    public float time;
    public float value;
    public float amazon;
}

[System.Serializable]
public class TotemData
{
    public string totem;
    public float time;
    public float maxTime;
    public float value;

}

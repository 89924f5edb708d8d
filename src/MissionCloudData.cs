/*
 * Serializable record of a mission's name, reward, time, price and description.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionCloudData
{
    public string name;
    public int reward;
    public int time;
    public int price;
    public string description;
}

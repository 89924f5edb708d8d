/*
 * Base for places that pupils belong to. Start gives it an empty pupil list and registers it with
 * SimpleBotsController when one exists; the pupil methods are virtual for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPlace : MonoBehaviour
{
    public BuildingType buildingType;
    public List<Pupil> pupils;

    [Range(0, 15)]
    public int pupilsMax = 5;

    public virtual void Awake()
    {

    }

    public virtual void Start()
    {
        pupils = new List<Pupil>();
        if (SimpleBotsController.Instance)
        {
            SimpleBotsController.Instance.AddPlace(this);
        }
    }

    public virtual void AddPupil(Pupil pupil)
    {

    }

    public virtual void RemovePupil(Pupil pupil)
    {

    }

    public virtual void CleanPupils()
    {

    }
}

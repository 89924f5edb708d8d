/*
 * On Start, spawns each locationObjects prefab at the position and rotation stored in the prefab
 * and parents the copy under this object, keeping its world placement.
 */
using UnityEngine;

public class ObjectsLoader : MonoBehaviour
{
    public GameObject[] locationObjects;

    private Transform selfTransform;

    void Start()
    {
        if (locationObjects.Length > 0)
        {
            selfTransform = transform;

            for (int i = 0; i < locationObjects.Length; i++)
            {
                Transform tform = Instantiate(locationObjects[i], locationObjects[i].transform.position, locationObjects[i].transform.rotation).transform;

                if (tform!=null)
                {
                    tform.SetParent(selfTransform);
                }
            }
        }
    }
}

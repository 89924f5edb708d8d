/*
 * Keeps a list of the objects inside this object's trigger and forwards each enter and exit to
 * every registered IItemChecker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the first trigger event, since Awake creates only itemCheckers.
    /// </summary>
    public List<GameObject> collidedObjects;
    [SerializeField]
    public List<IItemChecker> itemCheckers;

    private void Awake()
    {
        if (itemCheckers == null)
        {
            itemCheckers = new List<IItemChecker>();
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (!collidedObjects.Contains(col.gameObject))
        {
            collidedObjects.Add(col.gameObject);
        }

        for (int i = 0; i < itemCheckers.Count; i++)
        {            
            // Checkers are told on every enter, even when the object was already listed.
            itemCheckers[i].CheckItem(col.gameObject);
        }
    }

    public void OnTriggerExit(Collider col)
    {
        collidedObjects.Remove(col.gameObject);

        for (int i = 0; i < itemCheckers.Count; i++)
        {
            itemCheckers[i].UncheckItem(col.gameObject);
        }
    }
}

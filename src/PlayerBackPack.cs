/*
 * Keeps a singleton count of collected objects per string key; any later copy destroys its own
 * GameObject in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBackPack : MonoBehaviour
{
    public static PlayerBackPack Instance
    {
        get; private set;
    }

    public Dictionary<string, int> objectsDictionary = new Dictionary<string, int>();

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    // Add or rewrite value.
    public void AddNewObject(string objectKey)
    {
        // Example: adding "key" twice stores a count of 2.
        if (objectsDictionary.ContainsKey(objectKey))
        {
            objectsDictionary[objectKey] = objectsDictionary[objectKey] +1;
        }
        else
        {
            objectsDictionary.Add(objectKey, 1);
        }
    }

    // Check if player gets needed object.
    public int CheckObjectByKey(string objectKey)
    {
        // Stored counts start at 1, so -1 marks a key that was never added.
        if (objectsDictionary.ContainsKey(objectKey))
        {
            return objectsDictionary[objectKey];
        }
        else return -1;
    }
}

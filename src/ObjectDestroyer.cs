/*
 * Destroys its GameObject once time seconds have passed after Awake, counted in scaled time
 * because WaitForSeconds follows Time.timeScale.
 */
using Invector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    [Range(0.1f, 20)]
    public float time = 2;

    private void Awake()
    {
        StartCoroutine(DestroyObject());
    }

    private IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}

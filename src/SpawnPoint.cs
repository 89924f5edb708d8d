using Invector;
using UnityEngine;

/// <summary>
/// Only marks a position; both callbacks are empty.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Sets up a scene once when it loads. It instantiates the per-scene prefabs and the persistent
 * prefabs that survive scene loads, starts additive loads of the listed scenes, and then removes
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldInit : MonoBehaviour {
    public	GameObject[] prefabs;
    public GameObject[]	dontDestroyOnLoadPrefabs;
    /// <summary>
    /// Static, so it outlives scene loads. It records prefabs rather than their instances, so
    /// returning to this scene, or loading another with the same prefab, does not create a second
    /// persistent copy.
    /// </summary>
    public static List<GameObject> instantiatedObjects;
	public string[]	additiveSceneNames;
	

	void Awake(){
        if (instantiatedObjects == null){
            instantiatedObjects = new List<GameObject>();
        }

		for (int i = 0; i < prefabs.Length; i++){
			if (prefabs[i] != null){
				Object.Instantiate(prefabs[i]);
			}
		}

		for (int i = 0; i < dontDestroyOnLoadPrefabs.Length; i++){
			if (dontDestroyOnLoadPrefabs[i] != null && instantiatedObjects.Contains(dontDestroyOnLoadPrefabs[i]) == false){
				GameObject instObject = GameObject.Instantiate(dontDestroyOnLoadPrefabs[i]);
				DontDestroyOnLoad(instObject);
				instantiatedObjects.Add(dontDestroyOnLoadPrefabs[i]);
			}
		}
		
		for (int i = 0; i < additiveSceneNames.Length; i++)	{
			// GetBuildIndexByScenePath returns -1 for a scene missing from the build settings, so
			// such names are skipped.
			if(SceneUtility.GetBuildIndexByScenePath(additiveSceneNames[i]) >= 0)
				SceneManager.LoadSceneAsync(additiveSceneNames[i], LoadSceneMode.Additive);
		}
		// Destroys only this component and leaves its GameObject in place.
		Destroy(this);
	}
	
	bool Contains(int[] array, int number) {
		for(int i = 0; i < array.Length; i++) {
			if(array[i] == number) {
				return true;
			}
		}
		return false;
	}
}

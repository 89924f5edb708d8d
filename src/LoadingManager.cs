/*
 * Waits for the ads initializer to report loading, then saves all data and loads build index 1.
 * The listener is removed when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {
    void Awake(){
        AdsInitializer.AddOnLoadListener(OnAdsLoaded);
    }
    void OnAdsLoaded(bool check){
        DataSaver.WriteAllToFile();
		SceneManager.LoadScene(1);
	}

    void OnDestroy(){
        AdsInitializer.RemoveOnLoadListener(OnAdsLoaded);
    }
}

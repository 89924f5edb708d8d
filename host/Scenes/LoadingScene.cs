/*
 * Builds the loading scene in code: a main camera, a canvas with a loading text, the loading,
 * game-start and ads components, and a WorldInit whose kept prefab carries the services.
 */
using UnityEngine;

namespace Host
{
    /// <summary>Scene 0 "loading": the loading screen, the game-start report and the services made once and kept.</summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            Make.MainCamera();
            GameObject canvas = Make.Ui("Canvas", null);
            Make.Text("LoadingText", canvas.transform, "Loading").gameObject.AddComponent<LoadingText>();

            Make.Add<LoadingManager>("LoadingManager");
            Make.Add<StartGame>("StartGame");
            Make.Add<AdsInitializer>("AdsInitializer");

            WorldInit init = Make.Add<WorldInit>("WorldInit");
            // Both lists are empty, so WorldInit gets no prefabs or additive scenes here; the
            // services prefab is its only don't-destroy-on-load entry.
            init.prefabs = new GameObject[0];
            init.additiveSceneNames = new string[0];
            init.dontDestroyOnLoadPrefabs = new[] { Services.Prefab() };
        }
    }
}

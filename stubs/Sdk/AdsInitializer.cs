// Stand-in for the maker's ads SDK: the ads load signal. No ads can be loaded here, so every listener is told false.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each listener gets the signal once, from the Update of an AdsInitializer in the first frame
/// after the one it was added in (a listener added after the signal was first given is treated
/// the same way). The host puts one in the loading scene; if none is there when a listener is
/// added, one is made and kept across scenes.
/// </summary>
public class AdsInitializer : MonoBehaviour
{
    class Listener
    {
        public Action<bool> callback;
        public int frame;
    }

    static readonly List<Listener> listeners = new List<Listener>();

    public static void AddOnLoadListener(Action<bool> callback)
    {
        if (callback == null)
            return;
        listeners.Add(new Listener { callback = callback, frame = Time.frameCount });
        if (FindObjectOfType<AdsInitializer>() == null)
        {
            var go = new GameObject("AdsInitializer");
            DontDestroyOnLoad(go);
            go.AddComponent<AdsInitializer>();
        }
    }

    public static void RemoveOnLoadListener(Action<bool> callback)
    {
        listeners.RemoveAll(l => l.callback == callback);
    }

    void Update()
    {
        List<Listener> due = listeners.FindAll(l => l.frame < Time.frameCount);
        foreach (Listener l in due)
            listeners.Remove(l);
        foreach (Listener l in due)
        {
            try
            {
                l.callback(false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

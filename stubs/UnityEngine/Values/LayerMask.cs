// Part of the stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] layerNames = CreateLayerNames();

        [SerializeField]
        int m_Mask;

        static string[] CreateLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer));
            layerNames[layer] = string.IsNullOrEmpty(name) ? null : name;
        }


        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (layerNames[i] != null && layerNames[i] == layerName) return i;
            }
            return -1;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
    }
}

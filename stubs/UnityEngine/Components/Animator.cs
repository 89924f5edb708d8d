// Part of the stand-in for the Unity engine: the animator holds its parameters; it animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (char ch in name ?? "")
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }

        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(int id) { return ints.TryGetValue(id, out int v) ? v : 0; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }

        /// <summary>A trigger stays set: no state machine here consumes it.</summary>
        public void SetTrigger(string name) { SetBool(name, true); }
    }
}

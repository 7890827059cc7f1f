// Stand-in for Unity's LayerMask (engine is not rebuilt): a bit mask plus the layer-name registry the host fills with Define.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>
        {
            [0] = "Default", [1] = "TransparentFX", [2] = "Ignore Raycast", [4] = "Water", [5] = "UI"
        };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static void Define(int layer, string name)
        {
            s_Names[layer] = name;
        }

        public static int NameToLayer(string name)
        {
            foreach (KeyValuePair<int, string> kv in s_Names)
            {
                if (kv.Value == name)
                {
                    return kv.Key;
                }
            }
            return -1;
        }
    }
}

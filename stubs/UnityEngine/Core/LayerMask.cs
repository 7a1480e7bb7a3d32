// Stand-in for UnityEngine.LayerMask (Unity engine): layer bit mask; the layer names are the project's settings, given at the start.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static string[] names = new string[0];
        public static void SetLayerNames(string[] layer_names) => names = layer_names;
        [SerializeField] int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static int NameToLayer(string layer_name) => string.IsNullOrEmpty(layer_name) ? -1 : Array.IndexOf(names, layer_name);
    }
}

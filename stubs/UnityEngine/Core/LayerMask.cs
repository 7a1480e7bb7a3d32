// Stand-in for UnityEngine.LayerMask (Unity engine): layer bit mask, with the fixed layer table of this game's project settings.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] NAMES = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Unit", "EnemyUnit", "DeadEnemies", "Attack", "StrikableAttack" };
        [SerializeField] int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static int NameToLayer(string layer_name) => string.IsNullOrEmpty(layer_name) ? -1 : Array.IndexOf(NAMES, layer_name);
        public static string LayerToName(int layer) => layer >= 0 && layer < NAMES.Length ? NAMES[layer] : "";
        public static int GetMask(params string[] layer_names) { int m = 0; foreach (string n in layer_names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }
}

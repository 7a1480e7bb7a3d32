// Stand-in for UnityEngine.SortingLayer (Unity rendering): each layer name gets an id when first named; "Default" is 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        private static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = names.IndexOf(name);
            if (id >= 0) return id;
            names.Add(name);
            return names.Count - 1;
        }

        internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "Default";
    }
}

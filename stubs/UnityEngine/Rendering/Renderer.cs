// Stand-in for UnityEngine.Renderer (Unity rendering): holds what is set; nothing is drawn. As in Unity, reading
// material gives the renderer its own copy of the shared material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
        [System.NonSerialized] private Material owned;

        public int sortingLayerID
        {
            get => SortingLayer.NameToID(sortingLayerName);
            set => sortingLayerName = SortingLayer.IDToName(value);
        }

        public Material material
        {
            get
            {
                if (owned == null || sharedMaterial != owned) sharedMaterial = owned = new Material(sharedMaterial);
                return owned;
            }
            set => sharedMaterial = owned = value;
        }

        /// <summary>
        /// This is always zero-sized here, while Unity's box encloses what is drawn.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
}

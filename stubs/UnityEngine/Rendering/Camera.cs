// Stand-in for UnityEngine.Camera (Unity rendering): an orthographic camera that holds its settings; main is the first
// enabled camera on an active object tagged "MainCamera", else the first enabled one. ScreenToWorldPoint maps pixels
// through Screen's size and orthographicSize about the camera's position.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float orthographicSize = 5f;

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                Camera first = null;
                foreach (Camera camera in all)
                {
                    if (camera.asset || !camera.isActiveAndEnabled) continue;
                    if (camera.gameObject.tag == "MainCamera") return camera;
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float units_per_pixel = 2f * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * units_per_pixel, centre.y + (position.y - Screen.height / 2f) * units_per_pixel, centre.z + position.z);
        }
    }
}

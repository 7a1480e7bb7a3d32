// Stand-in for UnityEngine.Collider (Unity 3D physics): only a component type here (a primitive's collider, which the
// code removes); no 3D physics runs.
namespace UnityEngine
{
    public class Collider : Component { }
}

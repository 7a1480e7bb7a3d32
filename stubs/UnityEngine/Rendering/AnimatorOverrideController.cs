// Stand-in for UnityEngine.AnimatorOverrideController (Unity animation): a controller asset that swaps clips; used
// here only as a controller to assign.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController { }
}

// Stand-in for UnityEngine.RuntimeAnimatorController (Unity animation): an animation controller asset; here it only
// lists the parameters that an Animator using it reports.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
    }
}

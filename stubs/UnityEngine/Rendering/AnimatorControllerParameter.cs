// Stand-in for UnityEngine.AnimatorControllerParameter (Unity animation): a controller parameter, by name.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name;
    }
}

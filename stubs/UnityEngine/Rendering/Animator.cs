// Stand-in for UnityEngine.Animator (Unity animation): holds its controller and the parameter values set (readable
// with GetBool / GetInteger); nothing animates. parameters are the controller's.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AnimatorControllerParameter[] parameters => runtimeAnimatorController == null ? new AnimatorControllerParameter[0] : (AnimatorControllerParameter[])runtimeAnimatorController.parameters.Clone();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object value) && value is bool b && b;
        public int GetInteger(string name) => values.TryGetValue(name, out object value) && value is int i ? i : 0;
    }
}

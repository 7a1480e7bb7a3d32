// Stand-in for UnityEngine.ScriptableObject (Unity engine): data object outside the scene; CreateInstance runs Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Awaken();
            return so;
        }
        internal void Awaken()
        {
            LifeInfo info = LifeInfo.Get(GetType());
            Engine.Call(this, info.Awake);
            Engine.Call(this, info.OnEnable);
        }
    }
}

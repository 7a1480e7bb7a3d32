// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script base class, with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Throws ArgumentNullException here, where Unity throws NullReferenceException for a
            // null routine.
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (dead || asset || go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Coroutine.running.ToArray()) if (c.owner == this && c.root == routine) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in Coroutine.running.ToArray()) if (c.owner == this) c.Stop(); }
    }
}

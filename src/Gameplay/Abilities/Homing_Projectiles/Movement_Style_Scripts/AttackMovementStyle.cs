using UnityEngine;

[RequireComponent(typeof(Attack))]
public abstract class AttackMovementStyle : MonoBehaviour
{
    protected Attack attack;

    /// <summary>
    /// Note: do not forget to call this base.Awake() when inheriting.
    /// </summary>
    protected virtual void Awake()
    {
        attack = GetComponent<Attack>();
        // Registers this style with the Attack on the same object, which RequireComponent ensures
        // exists.
        attack.SetMovementStyle(this);
    }
}

/*
 * Provides base components that sit beside an Attack of type T on the same GameObject. Awake
 * caches that attack and calls Initialise only when one is found. The on-hit variant then
 * subscribes OnHit to the attack's OnUnitDamaged event, so subclasses react to each damaged unit.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AttackUtility<T> : MonoBehaviour where T : Attack
{
    protected T attack;

    private void Awake()
    {
        attack = GetComponent<T>();
        if(attack != null)
        {
            Initialise();
        }
    }
    protected virtual void Initialise()
    {

    }
}

public abstract class AttackOnHitUtility<T> : AttackUtility<T> where T : Attack
{
    protected override void Initialise()
    {
        base.Initialise();

        attack.OnUnitDamaged.AddListener(OnHit);
    }

    protected abstract void OnHit(Attack attack, Unit hit);
}

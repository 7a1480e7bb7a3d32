/*
 * Named UnityEvent subclasses that carry an Attack or an EnemyUnit.
 */
using UnityEngine;
using UnityEngine.Events;

public class AttackEvent : UnityEvent<Attack>
{
}

public class EnemyUnitEvent : UnityEvent<EnemyUnit>
{
}

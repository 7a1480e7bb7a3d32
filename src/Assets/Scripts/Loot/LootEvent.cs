/*
 * A UnityEvent that carries the single LootObject that was collected.
 */
using UnityEngine;
using UnityEngine.Events;

public class LootEvent : UnityEvent<LootObject>
{
}

/*
 * Marks a game object with a buff type, which defaults to Special.
 */
using UnityEngine;

public class BuffObject : MonoBehaviour
{
    public BuffType BuffType = BuffType.Special;
}

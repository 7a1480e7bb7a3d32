/*
 * Scene marker component for a spawn location, holding which way a unit spawned there should face.
 */
using UnityEngine;

public class Spawnpoint : MonoBehaviour
{
    /// <summary>
    /// Starts as West unless it is changed on the component.
    /// </summary>
    public Direction FaceDirection = Direction.West;
}

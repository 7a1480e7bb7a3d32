/*
 * Each piece adds itself to EnvironmentManager's RobotPieces in Awake and removes itself when
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
public class RobotPiece : MonoBehaviour
{
    public RobotPieceType PieceType;

    void Awake()
    {
        Manager.Get<EnvironmentManager>().RobotPieces.Add(this);
    }

    void OnDestroy()
    {
        Manager.Get<EnvironmentManager>().RobotPieces.Remove(this);
    }
}

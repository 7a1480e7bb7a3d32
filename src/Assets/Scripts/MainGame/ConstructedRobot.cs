/*
 * This class builds a robot from six piece types clicked in the scene. Each clicked piece spins
 * and jumps to its matching slot, with a duration set by distance. The first piece of a type is
 * destroyed on arrival and its slot sprite appears. A repeated type loses its light, shakes, is
 * thrown downward and is destroyed. When all six types are present, a completion event fires and
 * the face starts animating; otherwise a piece-added event fires.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
public class ConstructedRobot : MonoBehaviour
{
    const int TOTAL_PIECE_TYPES = 6;

    public SpriteRenderer FacePiece;

    public SpriteRenderer ArmLPiece;

    public SpriteRenderer ArmRPiece;

    public SpriteRenderer ChestPiece;

    public SpriteRenderer LegLPiece;

    public SpriteRenderer LegRPiece;

    public Animator FacePieceAnimator;

    EnvironmentManager environmentManager;

    public List<RobotPieceType> ActivePieceTypes = new();

    /// <summary>
    /// Every slot stays hidden until its piece arrives, and clicks on pieces come in through
    /// InputManager.
    /// </summary>
    void Awake()
    {
        FacePiece.gameObject.SetActive(false);
        ArmLPiece.gameObject.SetActive(false);
        ArmRPiece.gameObject.SetActive(false);
        ChestPiece.gameObject.SetActive(false);
        LegLPiece.gameObject.SetActive(false);
        LegRPiece.gameObject.SetActive(false);

        Manager.Get<InputManager>().OnRobotPieceClicked.AddListener(AddRobotPart);
        environmentManager = Manager.Get<EnvironmentManager>();
    }

    public void AddRobotPart(RobotPiece robot_piece)
    {
        RobotPieceType robot_piece_type = robot_piece.PieceType;

        environmentManager.RobotPieces.Remove(robot_piece);

        // This flag is read before the type is added, and the completion closure keeps it to pick
        // which branch runs.
        bool new_piece = !ActivePieceTypes.Contains(robot_piece_type);

        if(new_piece)
        {
            ActivePieceTypes.Add(robot_piece_type);
        }

        GameObject end_object = null;

        switch(robot_piece_type)
        {
            case RobotPieceType.Face:
                end_object = FacePiece.gameObject;
                break;
            case RobotPieceType.ArmL:
                end_object = ArmLPiece.gameObject;
                break;
            case RobotPieceType.ArmR:
                end_object = ArmRPiece.gameObject;
                break;
            case RobotPieceType.Chest:
                end_object = ChestPiece.gameObject;
                break;
            case RobotPieceType.LegL:
                end_object = LegLPiece.gameObject;
                break;
            case RobotPieceType.LegR:
                end_object = LegRPiece.gameObject;
                break;
        }

        // Duration is distance divided by 6, so a piece 12 units away takes 2 seconds.
        float duration = Vector3.Distance(robot_piece.transform.position, end_object.transform.position) / TOTAL_PIECE_TYPES;
        robot_piece.transform.DORotate(new Vector3(0, 0, 720), duration, RotateMode.FastBeyond360);

        robot_piece.transform.DOJump(end_object.transform.position, 1, 1, duration)
            .onComplete += delegate
        {
            if (new_piece)
            {
                Destroy(robot_piece.gameObject);
                end_object.gameObject.SetActive(true);
                CheckForCompletedRobot();
            }
            else
            {
                // For a repeated type, the child light is destroyed first, then the piece shakes
                // and is ejected 5 units down over 2.5 seconds.
                Destroy(robot_piece.GetComponentInChildren<Light2D>().gameObject);
                robot_piece.transform.DOShakePosition(0.5f, 0.05f, 20, 90, false, true)
                    .onComplete += delegate
                {
                    robot_piece.transform.DORotate(new Vector3(0, 0, 720), 2.5f, RotateMode.FastBeyond360);
                    var eject = robot_piece.transform.DOJump(robot_piece.transform.position + (Vector3.down * 5), 1, 1, 2.5f);
                    // The rejection event fires when the ejection starts, not when the piece is
                    // destroyed.
                    environmentManager.OnRobotPieceRejected.Invoke();
                    eject.onComplete += delegate { Destroy(robot_piece.gameObject); };
                };
            }
        };
    }

    void CheckForCompletedRobot()
    {
        // Repeated types are never added to the list, so a count of 6 means six distinct types.
        if(ActivePieceTypes.Count == TOTAL_PIECE_TYPES)
        {
            environmentManager.OnRobotCompleted.Invoke();
            FacePieceAnimator.SetBool("Moving", true);
        }
        else
        {
            environmentManager.OnRobotPieceAdded.Invoke();
        }
    }
}

/*
 * Draws a two-point line every frame from the fixed AnchorPosition to the target's position plus
 * TargetOffset. TargetAttack is preferred over TargetEnemy. Nothing is updated when there is no
 * LineRenderer, or when neither target is set or both are destroyed.
 */
using UnityEngine;

public class LineRendererUtility : MonoBehaviour
{
    public Vector3 TargetOffset;
    public Vector3 AnchorPosition;
    public Attack TargetAttack;
    public EnemyUnit TargetEnemy;

    private LineRenderer lineRenderer;

    private RunManager runManager;

    private Transform targetTransform
    {
        get
        {
            // The attack takes priority. The enemy is used only when no attack is assigned or it
            // has been destroyed.
            if(TargetAttack != null)
            {
                return TargetAttack.transform;
            }
            else if(TargetEnemy != null)
            {
                return TargetEnemy.transform;
            }
            return null;
        }
    }
    private void Awake()
    {
		runManager = Manager.Get<RunManager>();

        lineRenderer = GetComponent<LineRenderer>();
    }
    void Update()
    {
        if(lineRenderer == null)
        {
            return;
        }

        if(targetTransform == null)
        {
            return;
        }



		// Only the target end moves. The anchor stays at the position stored in AnchorPosition.
		lineRenderer.positionCount = 2;
		lineRenderer.SetPosition(0, AnchorPosition);
        lineRenderer.SetPosition(1, targetTransform.position + TargetOffset);

    }
}

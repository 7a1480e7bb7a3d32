/*
 * A floating health bar that tracks one enemy on screen. SetUnit accepts only EnemyUnit targets
 * and shows the panel. Every frame, Update hides the panel while the player is dead, or while the
 * target is missing, dead, off screen or flagged to hide its bar. Otherwise it sets the slider to
 * the target's health fraction and moves the panel to the target's position projected onto the
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarPanel : Panel
{
    public Slider HealthSlider;

    private EnemyUnit targetUnit;

    private CameraManager cameraManager;
    private RunManager runManager;

    protected override void Awake()
    {
        base.Awake();

        cameraManager = Manager.Get<CameraManager>();
        runManager = Manager.Get<RunManager>();
    }

    public void SetUnit(Unit unit)
    {
        // A non-enemy unit is rejected with an error and leaves the previous target, if any, in
        // place.
        if (!(unit is EnemyUnit enemy))
        {
            Debug.LogError("Trying to add healthbar to non-enemy");
            return;
        }

        targetUnit = enemy;

        Show();
    }

    protected override void Update()
    {
        base.Update();

        if (runManager.PlayerInstance.Dead)
        {
            Hide();
            return;
        }

        if (targetUnit == null || targetUnit.Dead || targetUnit.IsOffScreen || targetUnit.HealthBarHidden)
        {
            Hide();
            return;
        }

        if (Hidden)
        {
            Show();
        }

        // Both operands are cast to float, so the division keeps its fraction: 30 of 120 gives
        // 0.25.
        HealthSlider.value = (float)targetUnit.CurrentHealthPoints / (float)targetUnit.EffectiveMaxHealthPoints;

        // The anchor is the top of the unit, half its y scale above the pivot, shifted by the
        // unit's own HealthBarOffset.
        Vector3 world_position = targetUnit.transform.position + Vector3.up * targetUnit.transform.localScale.y / 2f + targetUnit.HealthBarOffset;

        // The world point is projected to screen space and then into the canvas rect's local
        // space, both through the canvas camera.
        Vector2 screen_point = RectTransformUtility.WorldToScreenPoint(uiManager.Canvas.worldCamera, world_position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiManager.Canvas.transform as RectTransform, screen_point, uiManager.Canvas.worldCamera, out Vector2 local_point);

        // The canvas-local point is turned back into a world position through the parent, so the
        // bar sits over the unit.
        transform.position = transform.parent.TransformPoint(local_point);
    }
}

/*
 * Spins the player two full turns over half a second and fires basic attacks in all four
 * directions at once. The animation override is set during the cast and is cleared only when the
 * spin tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BladestormAbility : Ability
{
    public override string ReferenceName { get => "Bladestorm"; }
    public override string Description => "Spin your blade, attacking once in all directions";
    public override int BaseCost => 10;
    public override float BaseCooldown => 15;

    private Tween rotationTween;

    protected override void Cast()
    {
        PlayerUnit player_unit = runManager.PlayerInstance;

        // RotateMode.FastBeyond360 lets the 720-degree target play as two full turns instead of
        // being reduced to no rotation.
        rotationTween = player_unit.transform.DORotate(new Vector3(0f, 0f, 720f), 0.5f, RotateMode.FastBeyond360);

        rotationTween.onComplete += () => {
            runManager.PlayerInstance.AnimationOverriden = false;
        };

        player_unit.AnimationOverriden = true;

        player_unit.Animator.SetInteger("LookDirection", (int)Direction.East);

        // While the sheet reports blinded, as during Rocket Man, the shooting animation flag is
        // left unset.
        if(!runManager.CharacterSheet.IsBlinded)
        {
            player_unit.Animator.SetBool("IsShooting", true);
        }

        playerUnit.ExecuteAttack(Direction.West, false, true, false);
        playerUnit.ExecuteAttack(Direction.North, false, true, false);
        playerUnit.ExecuteAttack(Direction.South, false, true, false);
        // The East attack differs from the other three only in its third argument.
        playerUnit.ExecuteAttack(Direction.East, false, false, false);
    }
}

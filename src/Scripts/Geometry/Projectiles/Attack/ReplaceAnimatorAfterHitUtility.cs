/*
 * Swaps the Helper's animator controller for ReplacementAnimatorController the first time it
 * damages a unit. hasBeenHit makes later hits do nothing.
 */
using UnityEngine;

public class ReplaceAnimatorAfterHitUtility : AttackOnHitUtility<Helper>
{
    public RuntimeAnimatorController ReplacementAnimatorController;

    private bool hasBeenHit = false;

    protected override void OnHit(Attack _attack, Unit hit)
    {
        if(hasBeenHit)
        {
            return;
        }
        attack.SetAnimationController(ReplacementAnimatorController);
        hasBeenHit = true;
    }
}

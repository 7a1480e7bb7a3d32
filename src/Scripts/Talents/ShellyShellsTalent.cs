/*
 * Legendary special-shell talent. When a basic attack fires as a Helper, it gets the Shelly
 * animator, is shrunk, and listens for its own destruction. If that helper is destroyed by
 * anything other than running out of range, the player fires a fresh basic attack in the helper's
 * travel direction. That new attack is then moved to the spot where the shelled helper was
 * destroyed.
 */
using UnityEngine;

public class ShellyShellsTalent : SpecialShellsTalent
{
    private const float SHELLY_SHELL_CHANCE = 0.15f;
    private const string ANIMATOR_REFERENCE = "SmidgeShelly";

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string ReferenceName => "Shelly Shells";
    public override string Description => "Your Snails have a " + (SHELLY_SHELL_CHANCE * 100.0f).ToString() + "% chance to have a Shelly Shell that creates another Snail Helper on death";
    public override float ProcChance => SHELLY_SHELL_CHANCE;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(SnailsPaceChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SHELLY_SHELL_CHANCE * 100.0f);
    }






    // Methods
    public override void OnBasicAttackFired(Attack attack)
    {
		Helper helper = attack as Helper;
		if(helper != null)
		{
            helper.OnAttackDestroyed.AddListener(OnAttackDestroyed);
            helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
            helper.IsGhostPuppyBasicAttack = false;
            helper.OverrideOriginalScale(0.75f);
		}
		else
		{
            Debug.LogError("Trying to proc bomb helper talent on non-helper?");
		}
    }

    public void OnAttackDestroyed(Attack attack)
    {
        var helper = (Helper) attack;
        // Helpers that expire at the end of their range leave no new snail.
        if (helper.DestroyedByRange)
        {
            return;
        }

        runManager.PlayerInstance.ExecuteAttack(helper.TravelDirection, true, false, false);
        // ExecuteAttack fires from the player, so the newest basic attack is moved to the
        // destroyed helper's position.
        runManager.PlayerInstance.MostRecentlyFiredBasicAttack.transform.position = attack.transform.position;
    }
}

/*
 * A one-charge healing-potion variant. On top of the base heal, each cast stacks +1 Attack Damage
 * and +0.1 Bullet Size until the night completes. Running totals of what was added let the
 * night-complete handler remove exactly that much.
 */
using UnityEngine;

public class BandageAbility : HealingPotionAbility
{
    public override string Description { get { return "Give yourself a boost, fully restoring your Health Points and granting " + ATTACK_DAMAGE_INCREASE.ToString() + " Attack Damage until the end of the night"; } }
    protected override string GetLocalizedDescription() => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Bandage-Description"), ATTACK_DAMAGE_INCREASE);

    public override string ReferenceName { get { return "Stimpack"; } }
    public override int BaseMaxCharges { get { return 1; } }
    public override int HealthPointsToRestore { get { return 200; } }
    public override float BaseCooldown { get { return 30; } }
    public override int BaseCost { get { return 0; } }

    const int ATTACK_DAMAGE_INCREASE = 1;
    const float BULLET_SIZE_INCREASE = 0.1f;

    int attackDamageAdded;
    float bulletSizeAdded;

    protected override void Cast()
    {
        base.Cast();

        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_INCREASE;
        runManager.CharacterSheet.BulletSize += BULLET_SIZE_INCREASE;

        // The attack damage total is zero only before the first cast since the last night cleanup,
        // so the cleanup listener is subscribed once for that stretch. Two casts in one night
        // leave 2 damage and 0.2 bullet size to take back.
        if (attackDamageAdded == 0)
            levelManager.OnNightComplete.AddListener(OnDayComplete);

        attackDamageAdded += ATTACK_DAMAGE_INCREASE;
        bulletSizeAdded += BULLET_SIZE_INCREASE;
    }

    /// <summary>
    /// Undoes the accumulated bonuses, resets the totals so the next cast resubscribes, and
    /// unsubscribes itself.
    /// </summary>
    private void OnDayComplete()
    {
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        runManager.CharacterSheet.BulletSize -= bulletSizeAdded;
        attackDamageAdded = 0;
        bulletSizeAdded = 0;
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}

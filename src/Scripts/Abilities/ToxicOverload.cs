/*
 * Adds two shurikens to the current clip and, until the next reload starts, makes basic attacks
 * poison the enemy units they collide with. Activation wires a basic-attack listener that hooks
 * each attack's collision event. The reload handler removes the basic-attack listener and the buff
 * sprite. A buffActive flag limits repeat casts during an active buff to the ammo refill.
 */
using UnityEngine;

public class ToxicOverloadAbility : Ability
{
    public override string ReferenceName { get { return "Toxic Overload"; } }

    public override string Description { get { return "Add " + SHURIKENS_TO_ADD.ToString() + " additional Shurikens to your Clip, your Basic Attacks apply " + StatusEffectsToDisplay()[0].Name + " until your next Reload"; } }

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 15; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), SHURIKENS_TO_ADD, StatusEffectsToDisplay()[0].Name);

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> statusEffects = new System.Collections.Generic.List<StatusEffect>();
        statusEffects.Add(new PoisonedStatusEffect());
        return statusEffects;
    }

    public override bool HasMomentum => true;
    public Color BuffLightColor => Color.green;

    bool buffActive;
    const int SHURIKENS_TO_ADD = 2;

    protected override void Cast()
    {
        // The ammo is added on every cast, even when the buff is already active.
        runManager.PlayerInstance.AddAmmoIntoCurrentClip(SHURIKENS_TO_ADD);
        if (buffActive)
            return;

        buffActive = true;
        playerUnit.ActivateBuffSprite(BuffLightColor, ID);
        playerUnit.OnBasicAttack.AddListener(OnBasicAttack);
        runManager.PlayerInstance.OnReloadStarted.AddListener(OnReloadStarted);
    }

    private void OnReloadStarted()
    {
        buffActive = false;
        playerUnit.DeactivateBuffSprite(ID);
        playerUnit.OnBasicAttack.RemoveListener(OnBasicAttack);
    }

    private void OnBasicAttack(Attack attack)
    {
        // Null attacks are skipped, since there is no event to hook.
        if (attack == null)
            return;

        attack.OnAttackCollided.AddListener(OnAttackCollided);
    }

    private void OnAttackCollided(Attack attack, Unit enemy)
    {
        // Collisions with non-enemy units are ignored.
        if (enemy is not EnemyUnit)
            return;

        EnemyUnit enemyUnit = enemy as EnemyUnit;
        enemyUnit.TryAddStatusEffect(new PoisonedStatusEffect());
    }
}

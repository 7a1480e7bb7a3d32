/*
 * Damage-over-time status that hurts its enemy about once a second. When that enemy dies from
 * something other than itself, it sets off an explosion at the enemy's position. Add subscribes to
 * the enemy's death event and starts the burn timer, Update polls elapsed time and calls Burn, and
 * the death handler runs DetonateBurningExplosion. With Disco Inferno, the blast's hit callback
 * gives each enemy it hits a fresh burn. Damage figures are read from the run's character sheet on
 * every use, so talents gained mid-run apply at once.
 */
using Febucci.TextAnimatorForUnity;
using UnityEngine;

public class BurningStatusEffect : StatusEffect
{
    private const string HEX_COLOR = "#FF9366";

    private const float DAMAGE_INTERVAL = 1f;

    private const int DOT_BASE_DAMAGE = 1;

    private const int EXPLOSION_DAMAGE = 3;

    private CombatManager combatManager;
    public override string StatusEffectParticlesReference => "BurningStatusEffect";

    private static Color BurningColor = Color.white;
    public override string Name => "<wave a=0.25><color=#FF9366>" + base.Name + "</color></wave>";

    /// <summary>
    /// Fills {0} in the localized text with the per-tick damage and {1} with the explosion damage.
    /// </summary>
    public override string Description => string.Format(base.Description, GetDotDamage(), GetExplosionDamage());

    public override float Duration => -1f;

    public override bool BossesAreImmune => false;

    private float lastBurnTime = Time.time;


    public override Color GetColor()
    {
        Color color = Color.white;
        UnityEngine.ColorUtility.TryParseHtmlString("#FF9366", out color);
        return color;
    }

    /// <summary>
    /// Base of 1 plus the sheet's AdditionalBurningDamage; with no RunManager only the base is
    /// used.
    /// </summary>
    private int GetDotDamage()
    {
        int damage = 1;
        RunManager runManager = Manager.Get<RunManager>();
        if (runManager != null)
        {
            damage += runManager.CharacterSheet.AdditionalBurningDamage;
        }
        return damage;
    }

    private int GetExplosionDamage()
    {
        int explosionDamage = EXPLOSION_DAMAGE;
        RunManager runManager = Manager.Get<RunManager>();
        if (runManager != null && runManager.CharacterSheet.HasDiscoInferno)
        {
            // The multiplier is rounded to a whole number before use: 2.0 gives 3 × 2 = 6, while
            // 1.4 rounds to 1 and leaves 3.
            explosionDamage *= Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier);
        }
        return explosionDamage;
    }

    protected override void Add(EnemyUnit enemy)
    {
        base.Add(enemy);
        combatManager = Manager.Get<CombatManager>();
        enemy.OnUnitDied.AddListener(OnUnitDeath);

        // Restarting the timer here makes the first burn land just over one second after the
        // effect is applied, not at once.
        lastBurnTime = Time.time;
    }

    public override void Update(EnemyUnit enemy)
    {
        base.Update(enemy);
        // Strictly greater than one second, then Burn resets the timer, so ticks are at least a
        // second apart and may drift later with the frame rate.
        if (Time.time - lastBurnTime > 1f)
        {
            Burn();
        }
    }

    private void Burn()
    {
        targetEnemy.TryTakeDamage(GetDotDamage(), null, false, this);
        lastBurnTime = Time.time;
    }

    private void OnUnitDeath(Unit unit)
    {
        // Self-inflicted deaths never detonate.
        if (!unit.DeathWasSelfInflicted)
        {
            DetonateBurningExplosion();
        }
    }

    public void DetonateBurningExplosion()
    {
        GameObject explosionEscution = ExplosionExecution.CreateExecution(targetEnemy.transform.position, GetExplosionDamage(), BurningColor, 1f, 0.25f, OnExplosionHitUnit);
        // If no execution object comes back, the attack setup and the explosion event are both
        // skipped.
        if (explosionEscution == null)
        {
            return;
        }

        Attack attack = explosionEscution.GetComponent<Attack>();
        // The blast is marked as not an ability.
        attack.IsAbility = false;
        combatManager.OnBurningStatusEffectExplosion.Invoke();
    }

    private void OnExplosionHitUnit(Attack attack, Unit unit)
    {
        // Only enemies spread the burn, and only when the sheet has Disco Inferno; each hit enemy
        // is offered a new, separate BurningStatusEffect.
        if (Manager.Get<RunManager>().CharacterSheet.HasDiscoInferno && unit is EnemyUnit)
        {
            ((EnemyUnit)unit).TryAddStatusEffect(new BurningStatusEffect());
        }
    }
}

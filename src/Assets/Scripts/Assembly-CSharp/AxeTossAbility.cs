/*
 * Throws a pair of axes. Each use runs the ProjectileAbility base, then schedules one more
 * FireProjectile half a second later, aimed wherever input points when the timer ends. Damage and
 * axe size grow with the run's Attack Damage. Every fired axe listens for units it damages. A kill
 * grants 5 of the player's resource and procs the ability. With upgrade A, a kill also pulls the
 * cooldown start back by 80% of Cooldown. Upgrade B makes every axe crit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AxeTossAbility : ProjectileAbility
{
    private const string AXE_PREFAB_REFERENCE = "ThrowingAxe";
    /// <summary>
    /// These four values are also written as plain literals in the members below, so changing a
    /// constant alone changes nothing.
    /// </summary>
    private const float ATTACK_DAMAGE_SCALING = 1.5f;
    private const float COOLDOWN_RESET_RATIO = 0.8f;
    private const float SECOND_AXE_CAST_DELAY = 0.5f;
    private const int RAGE_GAIN_PER_KILL = 5;

    public override float CastTime => 0.1f;
    public override float ProjectileRange => 6.5f;
    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(AXE_PREFAB_REFERENCE);
    public override string ReferenceName => "Axe Toss";

    public override string Description
    {
        get
        {
            // The upgrade lines are only appended while InGame, because they read the current
            // run's character sheet.
            string description = "You throw two axes dealing " + Damage + " " + StringUtility.FormatTextToCalculation(AttackDamageScaling + "x Attack Damage", true, false) + " damage. If Axe Toss kills an enemy you gain " + 5.ToString() + " Rage";
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    description = description + "\n\n<b>[" + UpgradeAName + "]</b> Kills reduce cooldown by " + 80f + "%";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    float critMultiplier = runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f;
                    description = description + "\n\n<b>[" + UpgradeBName + "]</b> Axes always Critically Strike (Critical Strikes deal " + critMultiplier + "x damage)";
                }
            }

            return description;
        }
    }
    protected override string GetLocalizedDescription()
    {
        // The base string's slots are filled in order: {0} damage, {1} attack damage scaling, {2}
        // the 5 resource gained per kill.
        return string.Format(base.GetLocalizedDescription(), Damage, AttackDamageScaling, 5);
    }
    protected override string GetUpgradeAShortDescription() => string.Format(base.GetUpgradeAShortDescription(), 80f);

    protected override string GetUpgradeBShortDescription() => string.Format(base.GetUpgradeBShortDescription(), runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f);

    public override string UpgradeADescription => string.Format(base.UpgradeADescription, 80f);

    public override string UpgradeBDescription => string.Format(base.UpgradeBDescription, runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f);

    public override int BaseCost => 10;
    public override float BaseCooldown => 6f;
    /// <summary>
    /// The speed scales with the run's throwing-weapon ratio: a ratio of 1.2 gives 7 × 1.2 = 8.4.
    /// </summary>
    public override float ProjectileSpeed => 7f * runManager.CharacterSheet.ThrowingWeaponSpeedRatio;
    public override int BaseDamage
    {
        get
        {
            // Outside a run, Attack Damage is taken as 5, so this returns ceil(5 × 1.5) = 8.
            if (runManager == null)
            {
                return Mathf.CeilToInt(5f * AttackDamageScaling);
            }

            // Rounds up. For example, Attack Damage 10 with a 0.2 bonus ratio gives ceil(10 × 1.7)
            // = 17.
            return Mathf.CeilToInt((float)runManager.CharacterSheet.AttackDamage * AttackDamageScaling);
        }
    }
    public virtual float AttackDamageScaling
    {
        get
        {
            if (runManager == null)
            {
                return 1.5f;
            }

            // The throwing-weapon bonus is added onto the 1.5 base rather than multiplying it.
            return 1.5f + runManager.CharacterSheet.BonusThrowingWeaponAttackDamageRatio;
        }
    }
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new ThrowingWeaponGameplayElement());
        return gameplayElements;
    }

    public override List<string> GetTagsToAdd()
    {
        List<string> tags = new List<string>();
        tags.Add("Axe");
        return tags;
    }

    public override bool RotateToDirection => false;

    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);

        // The second axe reads CurrentInputDirection when the 0.5 s timer ends, not the direction
        // passed in, so it follows the player's aim at that moment.
        gameEventsManager.AddTimedEvent(0.5f).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event)
        {
            FireProjectile(inputManager.CurrentInputDirection);
        });
        // Registers this ability's type name with the combat manager as a throwing-weapon
        // reference.
        combatManager.AddUniqueThrowingWeaponReference(GetType().ToString());
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        // The base can return null. In that case no listener or override is attached.
        if (bullet == null)
        {
            return null;
        }

        bullet.OnUnitDamaged.AddListener(OnUnitDamaged);
        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            // Upgrade B clears IsAbility and sets the crit chance to 1 on every axe.
            bullet.IsAbility = false;
            bullet.CritChanceOverride = 1f;
        }

        // Each Attack Damage point above 5 adds 10% size, capped at 2.5. AD 10 gives 1.5, and AD
        // 20 or more gives 2.5. There is no lower clamp, so AD 3 gives 0.8.
        float sizeMultiplier = 1f + 0.1f * (float)(runManager.CharacterSheet.AttackDamage - 5);
        sizeMultiplier = Mathf.Min(sizeMultiplier, 2.5f);
        bullet.SetSizeOverride(bullet.transform.localScale.x * sizeMultiplier);
        return bullet;
    }

    private void OnUnitDamaged(Attack attack, Unit unit)
    {
        // This runs on every damage hit. Only hits that leave the unit dead count as kills.
        if (unit.Dead)
        {
            if (runManager.CharacterSheet.HasAbilityUpgradeA)
            {
                // Moves lastTimeUsed earlier. With Cooldown 6, each kill shifts it by 4.8 s, and
                // several kills stack.
                lastTimeUsed -= Cooldown * 0.8f;
            }

            runManager.PlayerInstance.GainResource(5);
            ProcAbility();
        }
    }
}

/*
 * Adds the character sheet's shared round bonus to the base proc chance of every Rounds talent,
 * and turns some basic attack bullets into saw blades that wound. The bonus property has a null
 * check on runManager, so description text can be built even when no run manager is set.
 * BladedRoundsTalent relies on the extra-shot cycle it inherits. ApplyExtraShot tags the chosen
 * bullet Bladed, gives it the blade sprite and enlarges it. When a hit arrives, only a bullet
 * carrying that tag applies Wounded, and only if the unit hit is an enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RoundsTalent : ExtraShotTalent
{
    public override float ProcChance
    {
        get
        {
            // With a base of 0.15 and a round bonus of 0.05, this returns 0.2, which the
            // descriptions show as 20%.
            float prob = base.ProcChance;
            if(runManager != null)
            {
                prob += runManager.CharacterSheet.RoundTalentsBonusProcChance;
            }
            return prob;
        }
    }
}

public class BladedRoundsTalent : RoundsTalent
{
    const string BLADED_TAG = "Bladed";
    const string BLADE_PREFAB_REFERENCE = "Blade";

    Sprite bladeSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Bladed Rounds";

    /// <summary>
    /// GetStatusEffectsToDisplay returns a single Wounded effect, so index 0 is always that
    /// effect's name.
    /// </summary>
    public override string Description => $"Your Basic Attacks have a {Mathf.RoundToInt(ProcChance * 100)}% to fire an additional Saw Blade and apply {GetStatusEffectsToDisplay()[0].Name}";

    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100f), GetStatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new WoundedStatusEffect());
        return effects;
    }

    public override float BaseProcChance => 0.15f;

    public GameObject BladePrefab => resourcesManager.GetAbilityPrefab(BLADE_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        // The sprite is read from the prefab once here and reused for every blade shot.
        bladeSprite = BladePrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        // Ordinary bullets carry no Bladed tag, so this talent adds no effect to them.
        if (!attack.Tags.Contains(BLADED_TAG)) return;

        if (unit is EnemyUnit enemyVictim) 
        {
            enemyVictim.TryAddStatusEffect(new WoundedStatusEffect());
        }
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(BLADED_TAG);
        bullet.SetSprite(bladeSprite, -1);
        // A blade is drawn 10% larger than a normal bullet.
        bullet.transform.localScale *= 1.1f;
    }
}

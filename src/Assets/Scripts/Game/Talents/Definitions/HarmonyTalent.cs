/*
 * Grants extra experience for kills made by Soulflames, on top of the Soulflame spawning that
 * RegularSoulflamesTalent.Equip sets up. Equip then subscribes to combatManager.OnAttackKilled and
 * caches the LootManager. The kill handler checks for the "Soulflame" tag and an EnemyUnit target.
 * It then drops gems worth a quarter of that enemy's ExperienceValue at the enemy's position. The
 * description builders follow the same singular and plural split as the other Soulflame talents.
 */
using UnityEngine;

public class HarmonyTalent : RegularSoulflamesTalent
{
    /// <summary>
    /// The bonus experience granted from kills with Soulflames.
    /// </summary>
    private const float EXPERIENCE_INCREASE = 0.25f;

    /// <summary>
    /// A reference to the LootManager.
    /// </summary>
    private LootManager lootManager;

    public override int BaseSoulflameCount => 1;
    public override string ReferenceName => "Harmony";
    public override string Description
    {
        get
        {
            string description = "Create ";

            if (this.SoulflameCount == 1)
            {
                // Only a count of exactly 1 uses the singular wording. Other counts use the plural
                // wording with the number.
                description += "a " + this.GameplayElementsToDisplay()[0].Name;
            }
            else
            {
                description += this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            }

            // The 25% is shown as a percentage by multiplying EXPERIENCE_INCREASE by 100.
            description += " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds. Kills with " + this.GameplayElementsToDisplay()[0].PluralName + " grant " + (HarmonyTalent.EXPERIENCE_INCREASE * 100f).ToString() + "% additional Experience Points";
            return description;
        }
    }

    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);

    protected override string GetLocalizedDescription()
    {
        // Counts above 1 switch to a dedicated plural template, with the count as its first
        // argument. The singular path uses the base template and leaves the count out.
        if (this.SoulflameCount > 1)
        {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Harmony-DescriptionPlural"),
                                 this.SoulflameCount,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 HarmonyTalent.EXPERIENCE_INCREASE * 100f);
        }
        else
        {
            return string.Format(base.GetLocalizedDescription(),
                                 this.GameplayElementsToDisplay()[0].Name,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 HarmonyTalent.EXPERIENCE_INCREASE * 100f);
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override void Equip()
    {
        base.Equip();

        // The handler is named OnEnemyKilled but is attached to OnAttackKilled, which supplies the
        // killing attack and the unit.
        this.combatManager.OnAttackKilled.AddListener(this.OnEnemyKilled);
        // Fetched after the subscription, before any kill can reach the handler.
        this.lootManager = Manager.Get<LootManager>();
    }

    private void OnEnemyKilled(Attack attack, Unit unit)
    {
        if(attack.Tags.Contains("Soulflame") == false) { return; }
        // Killers other than Soulflames and targets other than enemies were already rejected, so
        // the cast below holds.
        if(unit is EnemyUnit == false) { return; }

        EnemyUnit enemyUnit = (EnemyUnit)unit;

        // The bonus is added as a separate gem drop. An enemy worth 12 experience adds 12 * 0.25 =
        // 3 more.
        float experienceToAdd = ((float)enemyUnit.ExperienceValue) * HarmonyTalent.EXPERIENCE_INCREASE;

        this.lootManager.AddExperienceGemsToLocation(experienceToAdd, enemyUnit.transform.position);
    }
}

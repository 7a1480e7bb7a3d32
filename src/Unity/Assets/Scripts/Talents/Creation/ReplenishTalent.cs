/*
 * Epic ability-use talent that, with chance ProcChance, grants one extra charge to a random owned
 * ability other than the one just used. ProcChance is 0.2 and is virtual.
 */
using System;
using System.Linq;

public class ReplenishTalent : OnAbilityUseTalent
{
    protected virtual float ProcChance => 0.2f;

    public override string ReferenceName => "Replenish";
    public override string Description => "Whenever you use a Potion Ability you have a " +
        (ProcChance * 100f) + "% chance to gain a charge of another random Ability you have";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override bool activateFromTalentUses => true;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ProcChance * 100f);

    public override void ProcTalent(Ability ability)
    {
        if (UnityEngine.Random.value > ProcChance)
        {
            return;
        }

        // The list is copied so that removing the used ability leaves the character sheet
        // untouched; Remove drops only the first matching entry.
        var remaining_abilities = runManager.CharacterSheet.AbilityList.ToList();
        remaining_abilities.Remove(ability);

        // If the used ability is the only one owned, nothing is left to pick, so the talent
        // neither procs nor grants a charge.
        if(remaining_abilities.Count <= 0)
        {
            return;
        }

        // The base proc fires before the pick, so it counts even if the chosen entry turns out to
        // be null.
        base.ProcTalent(ability);

        Ability random_ability = remaining_abilities[UnityEngine.Random.Range(0, remaining_abilities.Count)];

        if (random_ability == null)
        {
            return;
        }

        // Raises the ability's permanent charge bonus as well as its current charges, the same
        // pairing ArtificerTalent uses.
        random_ability.AbilitySpecificChargesAddition++;
        random_ability.GainCharges(1);
    }
}

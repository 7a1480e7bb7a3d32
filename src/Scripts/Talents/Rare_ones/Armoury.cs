/*
 * Permanently boosts throwing weapons when equipped. It adds 10% of Attack Damage to their damage
 * and 15% to their speed by raising two character-sheet bonuses. The texts take the weapons'
 * plural name from the first displayed gameplay element.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmouryTalent : Talent
{
    const float ATTACK_DAMAGE_RATIO_INCREASE = 0.1f;
    const float SPEED_INCREASE = 0.15f;

    public override string ReferenceName => "Armoury";

    /// <summary>
    /// Index 0 is read here and in Enhancement, so GetGameplayElementsToDisplay must return at
    /// least one element.
    /// </summary>
    public override string Description => $"{GameplayElementsToDisplay()[0].PluralName} deal an additional {ATTACK_DAMAGE_RATIO_INCREASE * 100f}% of your Attack Damage and their Speed is increased by {SPEED_INCREASE * 100f}%";

    public override string Enhancement => string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool ShowSynergyDescription => true;

    protected override string GetLocalizedDescription()
    {
        // Slots, in order: plural name, 10 for the damage ratio, 15 for the speed.
        return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].PluralName, ATTACK_DAMAGE_RATIO_INCREASE * 100f, SPEED_INCREASE * 100f);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new ThrowingWeaponGameplayElement());

        return elements;
    }

    public override void Equip()
	{
		// Both bonuses are additive, so each Equip call adds another 0.1 and 0.15 to the running
		// totals.
		runManager.CharacterSheet.BonusThrowingWeaponAttackDamageRatio += ATTACK_DAMAGE_RATIO_INCREASE;
		runManager.CharacterSheet.BonusThrowingWeaponSpeed += SPEED_INCREASE;
    }
}

/*
 * Base for orb talents: equipping adds orbCountIncrease orbitals and unequipping adds the negative
 * of the same count, so subclasses change the amount by overriding that one property.
 */
using System.Collections.Generic;

public abstract class OrbTalent : Talent
{
    protected override List<GameplayElement> GetGameplayElementsToDisplay() => new List<GameplayElement>
    {
        new OrbsGameplayElement()
    };

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected virtual int orbCountIncrease => 1;

    public override void Equip() => this.runManager.CharacterSheet.AddOrbitals(this.orbCountIncrease);

    public override void Unequip() => this.runManager.CharacterSheet.AddOrbitals(-this.orbCountIncrease);
}

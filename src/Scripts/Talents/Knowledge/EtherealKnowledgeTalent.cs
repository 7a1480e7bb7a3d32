/*
 * On each level up, summons two elemental sprites through the wizard class. Its text names them by
 * the plural name of its single displayed gameplay element.
 */
using System.Collections.Generic;

public class EtherealKnowledgeTalent : OnLevelUpTalent
{
    private const int SPRITES_TO_CREATE = 2;

    // Properties
    public override string ReferenceName => "Ethereal Knowledge";

    public override string Description => $"On Level Up you create {2} {this.GameplayElementsToDisplay()[0].PluralName} in random lanes";

    /// <summary>
    /// The [0] index relies on the element list built below having one entry.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 2, this.GameplayElementsToDisplay()[0].PluralName);

    protected override List<GameplayElement> GetGameplayElementsToDisplay() => new List<GameplayElement>
    {
        new ElementalSpriteGameplayElement()
    };

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Calls the summon once per sprite, twice per level up.
        for (var i = 0; i < SPRITES_TO_CREATE; i++)
        {
            WizardClass.SummonRandomElementalSpriteInRandomDirection();
        }
    }
}

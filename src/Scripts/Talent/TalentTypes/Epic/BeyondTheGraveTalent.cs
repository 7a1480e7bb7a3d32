/*
 * Sets HasBeyondTheGrave on the character sheet and, on Equip, spawns one gravestone in each of
 * four directions through SummonerClass. The English description and the localized template are
 * both filled with the name of the first displayed status effect, a new Decay effect, so the
 * template expects a {0} slot for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeyondTheGraveTalent : Talent {
    public override string ReferenceName => "Beyond The Grave";
    public override string Description => string.Format("Gain a Gravestone in each lane. " +
        "Your Gravestones take an additional hit to be destroyed and knockback twice as far\n\n" +
        "Gravestones apply {0} when hit", StatusEffectsToDisplay()[0].Name);

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new GravestonesGameplayElement());

        return toReturn;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new DecayStatusEffect());

        return toReturn;
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasBeyondTheGrave = true;

        // Casts the values 0 to 3 to Direction, giving one gravestone for each of the first four
        // Direction values.
        for (int i = 0; i < 4; i++)
        {
            SummonerClass.SpawnGravestoneRandomlyInDirection((Direction)i);
        }
    }

    public override void Unequip()
    {

    }
}

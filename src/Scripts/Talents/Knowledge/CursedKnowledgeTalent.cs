/*
 * On each level up, spawns a Gravestone in one of four random directions through the summoner
 * class. Its text names the first status effect it displays, a Decay effect.
 */
using System.Collections.Generic;

public class CursedKnowledgeTalent : OnLevelUpTalent
{
    // Properties
    public override string ReferenceName => "Cursed Knowledge";

    public override string Description => $"On Level Up you spawn a Gravestone in a random lane\n\nGravestones apply {this.StatusEffectsToDisplay()[0].Name} when hit";

    protected override List<GameplayElement> GetGameplayElementsToDisplay() => new List<GameplayElement>
      {
        (GameplayElement) new GravestonesGameplayElement()
      };

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.StatusEffectsToDisplay()[0].Name);

    protected override List<StatusEffect> GetStatusEffectsToDisplay() => new List<StatusEffect>()
    {
        new DecayStatusEffect()
    };

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Random.Range with int bounds leaves out the upper bound, so the cast gets a value from 0
        // to 3.
        SummonerClass.SpawnGravestoneRandomlyInDirection((Direction)UnityEngine.Random.Range(0, 4));
    }
}

/*
 * Casting places a gravestone in each of the four directions through the SummonerClass helper. The
 * decay effect instance only supplies its name to the localized description.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaidToRestAbility : Ability
{
    public override string ReferenceName { get { return "Laid To Rest"; } }
    public override string Description { get { return "Place a Gravestone in all 4 directions."; } }
    public override int BaseCost { get { return 20; } }
    public override float BaseCooldown { get { return 15f; } }
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> ret = new List<GameplayElement>();
        ret.Add(new GravestonesGameplayElement());
        return ret;
    }

    /// <summary>
    /// Created once per ability so the description can read its Name without building a new effect
    /// each time.
    /// </summary>
    DecayStatusEffect decay = new DecayStatusEffect();
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), decay.Name);
    }

    protected override void Cast()
    {
        // Casts 0 through 3 to Direction, giving one spawn call for each of the enum's values 0 to
        // 3.
        for (int i = 0; i < 4; i++)
        {
            SummonerClass.SpawnGravestoneRandomlyInDirection((Direction)i);
        }
    }
}

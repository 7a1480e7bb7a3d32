/*
 * When activated, this hex adds a 30% chance of the Gigantic elite trait to the waves manager.
 */
using UnityEngine;

public class GreedyHex : Hex
{
    const float RESTORATIVE_ELITE_CHANCE = 0.3f;

    public override string Description => string.Format(base.Description, RESTORATIVE_ELITE_CHANCE * 100);

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string RepresentativeTalentIcon => "ButtermintCollector";

    public override bool HexIsValid()
    {
        if(!base.HexIsValid())
        {
            return false;
        }

        // The manager may not be set yet before activation, so it is fetched here.
        if(waveModeManager == null)
        {
            waveModeManager = Manager.Get<WavesModeManager>();
        }

        // The hex can be offered only while no elite trait chance has been added yet.
        return waveModeManager.EliteChanceByTrait.Count <= 0;
    }

    public override void Activate()
    {
        base.Activate();
        waveModeManager.AddEliteTraitChance(EliteTraitType.Gigantic, RESTORATIVE_ELITE_CHANCE);
    }
}

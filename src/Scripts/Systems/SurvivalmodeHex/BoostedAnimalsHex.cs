/*
 * Epic hex that, once activated, sets tg's HasBoostedAnimals flag; the delay constant is not read
 * here.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoostedAnimalsHex : Hex
{
    public const float BOOSTED_ANIMALS_DELAY = 0.25f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "ExperienceUp";
    
    public override void Activate()
    {
        base.Activate();
        tg.HasBoostedAnimals = true;
    }
}

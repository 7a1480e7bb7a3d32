/*
 * Epic OnTalentLearntTalent that sets up its base with a requirement of 1, repeated procs allowed,
 * AlchemyTalent as the required type and no required rarity. Each proc permanently raises the
 * character sheet's ability power multiplier by 0.2.
 */
using System;
using System.Collections.Generic;

public class ArtisanTalent : OnTalentLearntTalent
{
    private const float ABILITY_POWER_TO_GAIN = 0.2f;

    public override string ReferenceName => "Artisan";
    public override string Description => "Whenever you learn an [Alchemy] Talent " + "you permanently gain " + (ABILITY_POWER_TO_GAIN * 100f) + "% Ability Power";
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override int Requirement => 1;
    public override bool ProcOnlyOnce => false;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ABILITY_POWER_TO_GAIN * 100f);

    protected override List<Type> GetRequiredTalentTypes()
    {
        List<Type> required_talents = new List<Type>();
        required_talents.Add(typeof(AlchemyTalent));
        return required_talents;
    }

    public override TalentRarity RequiredRarity => TalentRarity.None;

    public override void ProcTalent()
    {
        // The base proc runs first and then the multiplier grows. Nothing here removes the bonus,
        // so five procs add 1.0.
        base.ProcTalent();

        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_TO_GAIN;
    }
}

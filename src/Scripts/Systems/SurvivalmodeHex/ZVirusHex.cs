/// <summary>
/// Common hex that adds a 0.2 Infested elite-trait chance through the waves manager; the
/// description shows it as 20, that is 0.2 × 100.
/// </summary>
public class ZVirusHex : Hex
{
    private const float INFESTED_ELITE_CHANCE = 0.2f;
    
    public override string Description => string.Format(base.Description, INFESTED_ELITE_CHANCE * 100f);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "NuclearOption";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.AddEliteTraitChance(EliteTraitType.Infested, INFESTED_ELITE_CHANCE);
    }
}

/// <summary>
/// Legendary hex whose activation only sets the waves manager's HasGlitched flag.
/// </summary>
public class GlitchedHex : Hex
{
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string RepresentativeTalentIcon => "ReloadSpeedUp";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.HasGlitched = true;
    }
}

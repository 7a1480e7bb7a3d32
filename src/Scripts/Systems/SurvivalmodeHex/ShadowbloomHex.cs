/// <summary>
/// Epic hex adding 3 to the waves manager's EnemyHealPerSecond on activation, on top of any
/// existing value; the description shows 3.
/// </summary>
public class ShadowbloomHex : Hex
{
    /// <summary>
    /// The amount of health points per second.
    /// </summary>
    private const int HEALTH_PER_SECOND = 3;
    
    public override string Description => string.Format(base.Description, HEALTH_PER_SECOND);
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "SecretIngredient";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.EnemyHealPerSecond += HEALTH_PER_SECOND;
    }
}

/// <summary>
/// Epic talent that grants 0.05 ability power for each struck attack tagged "Rune" until the night
/// ends. OnAttackStruck ignores untagged attacks and stops calling ProcTalent once the tracked
/// bonus reaches 2.5. Each proc adds the same amount to the multiplier and to addedAbilityPower.
/// OnNightComplete subtracts that total and resets it to zero, so only this talent's bonus is
/// removed. For example, after about fifty rune strikes the bonus sits near 2.5 and further strikes
/// add nothing.
/// </summary>
public class CommunicationSkillsTalent : Talent
{
    private float addedAbilityPower = 0;

    private const float ABILITY_POWER_PER_RUNE = 0.05f;
    private const float MAXIMUM_ABILITY_POWER = 2.5f;

    public override string ReferenceName => "Communication Skills";
    public override string Description => "Whenever you detonate a rune you gain " + (ABILITY_POWER_PER_RUNE * 100f) + "% Ability Power until the end of the Night (Up to " + (MAXIMUM_ABILITY_POWER * 100f) + "%)";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ABILITY_POWER_PER_RUNE * 100f, MAXIMUM_ABILITY_POWER * 100f);

    public override void Equip()
    {
        combatManager.OnAttackStruck.AddListener(OnAttackStruck);

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnAttackStruck(Attack attack, Attack striker)
    {
        if (!attack.Tags.Contains("Rune"))
        {
            return;
        }

        if(addedAbilityPower >= MAXIMUM_ABILITY_POWER) 
        { 
            return; 
        }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_PER_RUNE;
        addedAbilityPower += ABILITY_POWER_PER_RUNE;
    }

    private void OnNightComplete()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier -= addedAbilityPower;
        addedAbilityPower = 0;
    }
}

/// <summary>
/// Epic talent that subscribes one handler to both the ability-gained and ability-recrafted events.
/// For every ability in the character sheet's list other than the one passed in, the handler adds 3
/// to its ability-specific charge bonus and grants it 3 charges immediately. The talent procs only
/// when at least one other ability was changed, so gaining the first ability triggers nothing.
/// Abilities are compared by reference.
/// </summary>
public class ArtificerTalent : Talent
{
    private const int CHARGES_TO_GAIN = 3;

    public override string ReferenceName => "Artificer";
    public override string Description => "Whenever you craft a Potion all other Potions gain " + CHARGES_TO_GAIN + " additional Charges";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), CHARGES_TO_GAIN);

    public override void Equip()
    {
        runManager.OnAbilityGained.AddListener(OnAbilityGainedOrRecrafted);
        runManager.OnAbilityRecrafted.AddListener(OnAbilityGainedOrRecrafted);
    }

    private void OnAbilityGainedOrRecrafted(Ability ability)
    {
        bool updated_any_abilities = false;
        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability updated_ability = runManager.CharacterSheet.AbilityList[i];
            if (updated_ability != ability)
            {
                updated_ability.AbilitySpecificChargesAddition += CHARGES_TO_GAIN;
                updated_ability.GainCharges(CHARGES_TO_GAIN);

                updated_any_abilities = true;
            }
        }

        if(updated_any_abilities)
        {
            ProcTalent();
        }
    }
}

/// <summary>
/// Epic talent that keeps the character sheet's RepetativeHasProcced flag matched to the last
/// ability used. The flag is set to true after a PotionBoltAbility and to false after any other
/// ability, so it always reflects whether the most recent ability was a bolt.
/// </summary>
public class RepetitiveTalent : Talent
{
    public const int ADDITIONAL_MISSILES = 1;

    public override string ReferenceName => "Repetitive";
    public override string Description => "Whenever you use a Bolt Ability" + 
        ", if your next Ability is a Bolt Ability it fires an additional Bolt in a random Direction";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    private void OnAbilityUsed(Ability ability)
    {
        if (!(ability is PotionBoltAbility))
        {
            runManager.CharacterSheet.RepetativeHasProcced = false;
            return;
        }

        runManager.CharacterSheet.RepetativeHasProcced = true;
    }
}

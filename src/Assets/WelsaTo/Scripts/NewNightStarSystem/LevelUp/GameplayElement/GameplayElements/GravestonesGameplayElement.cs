/// <summary>
/// Gravestone element whose ability text equals its talent text, formatted with the name of the
/// Decay status effect instance each element holds.
/// </summary>
public class GravestonesGameplayElement : GameplayElement
{
    private DecayStatusEffect decay = new DecayStatusEffect();

    public override string AbilityDescription => TalentObjectDescription;

    public override string AttackTag => "Gravestone";

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, decay.Name);
}

/// <summary>
/// Equip sets the character sheet's HasElementalist flag and procs the talent whenever the run
/// reports a player crit. Equip also creates a CritUpTalent, initialises it with -1 and stores it
/// in a field. Unequip clears the flag.
/// </summary>
public class ElementalistTalent : Talent
{
    CritUpTalent critUpTalent;

    public override string ReferenceName => "Elementalist";

    public override string Description => "Your basic attacks are guaranteed to critically strike when they hit an enemy afflicted by a status effect";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.HasElementalist = true;
        runManager.OnPlayerCrit.AddListener(OnPlayerCrit);

        critUpTalent = new CritUpTalent();
        critUpTalent.Initialise(-1);
    }

    private void OnPlayerCrit()
    {
        ProcTalent();
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasElementalist = false;
    }
}

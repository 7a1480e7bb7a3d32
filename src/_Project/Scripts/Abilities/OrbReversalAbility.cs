/// <summary>
/// Flips the character sheet's orbital direction flag on each cast, so orbs alternate between
/// clockwise and counter-clockwise at no cost.
/// </summary>
public class OrbReversalAbility : Ability
{
    public override string ReferenceName => "Orb Reversal";
    public override string Description => "Reverse the direction of your Orbs";
    public override int BaseCost => 0;
    public override float BaseCooldown => 3f;

    protected override void Cast()
    {
        runManager.CharacterSheet.OrbitalsMoveClockwise = !runManager.CharacterSheet.OrbitalsMoveClockwise;
    }
} 

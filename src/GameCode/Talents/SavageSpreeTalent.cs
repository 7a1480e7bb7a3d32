/// <summary>
/// Epic spree talent that adds 1 attack damage per proc and removes the accumulated damage when a
/// night completes.
/// </summary>
[TalentID("savage_spree_talent")]
public class SavageSpreeTalent : SpreeTalent
{
    const int ATTACK_DAMAGE_TO_GAIN = 1;

    /// <summary>
    /// Counts the damage granted since the last completed night. For example, two procs raise
    /// damage by 2, and OnNightComplete subtracts 2.
    /// </summary>
    int attackDamageAdded = 0;

    public override string ReferenceName { get { return "Savage Spree"; } }

    public override string Description { get { return "Whenever you enter a shop, you gain " + ATTACK_DAMAGE_TO_GAIN.ToString() + " Attack Damage until the end of the next Night"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Epic; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACK_DAMAGE_TO_GAIN);
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        attackDamageAdded++;
        runManager.CharacterSheet.AttackDamage++;
    }

    void OnNightComplete()
    {
        // Subtracting and then zeroing the count prevents a double removal on a later night.
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        attackDamageAdded = 0;
    }
}

/// <summary>
/// Defines a talent that converts maximum health into attack damage at one point per 25. Equip
/// hooks RefreshBuff to the run manager's max-health added and removed events and runs it once.
/// RefreshBuff removes the amount it last added before applying a freshly computed one. Unequip
/// detaches those listeners and takes the current bonus back off.
/// </summary>
public class TheImpalerTalent : Talent
{
    public override string ReferenceName
    {
        get { return "The Impaler"; }
    }
    public override string Description
    {
        get { return "You gain " + ATTACK_DAMAGE_PER_STACK.ToString() + " Attack Damage for every " + HEALTH_PER_STACK.ToString() + " Maximum Health Points you have"; }
    }

    private const int ATTACK_DAMAGE_PER_STACK = 1;
    private const int HEALTH_PER_STACK = 25;

    private int amountAdded = 0;

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACK_DAMAGE_PER_STACK, HEALTH_PER_STACK);
    }

    public override void Equip()
    {
        runManager.OnMaxHealthAdded.AddListener(RefreshBuff);
        runManager.OnMaxHealthRemoved.AddListener(RefreshBuff);

        RefreshBuff();
    }

    public override void Unequip()
    {
        runManager.OnMaxHealthAdded.RemoveListener(RefreshBuff);
        runManager.OnMaxHealthRemoved.RemoveListener(RefreshBuff);

        runManager.CharacterSheet.AttackDamage -= amountAdded;
        amountAdded = 0;
    }

    private void RefreshBuff()
    {
        // Removing the previous amount first keeps repeated refreshes from stacking.
        runManager.CharacterSheet.AttackDamage -= amountAdded;

        // Integer division drops the remainder, e.g. 110 maximum health gives 110 / 25 = 4.
        int addedPoints = runManager.CharacterSheet.MaxHealthPoints / HEALTH_PER_STACK;
        amountAdded = addedPoints;

        runManager.CharacterSheet.AttackDamage += amountAdded;
    }
}

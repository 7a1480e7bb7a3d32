/*
 * An attack buff that halves the time between attacks for its buffed attacks. Depending on the two
 * upgrade flags, it also adds critical strike chance and knockback, and it removes the same
 * bonuses when the buff ends. The description adds upgrade text only while in game, because it
 * reads the run's character sheet for the flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuickFireAbility : AttackBuffAbility
{
    /// <summary>
    /// The description uses this constant while BaseNumberOfAttacksBuffed is a separate 7. The two
    /// agree now, so changing only one would make the text misstate the count.
    /// </summary>
    public const int ATTACKS_EFFECTED_COUNT = 7;
    public const float TIME_BETWEEN_ATTACKS_REDUCTION = 0.5f;
    public const float DEADLY_AIM_CRIT_INCREASE = 0.2f;
    public const float WHIPLASH_KNOCKBACK_INCREASE = 0.5f;

    public override string ReferenceName { get => "Quick Fire"; }
    public override string Description
    {
        get
        {
            string developingString = "Your next " + ATTACKS_EFFECTED_COUNT + " attacks have " + TIME_BETWEEN_ATTACKS_REDUCTION * 100 + "% increased attack speed";

            // Outside InGame the sheet is not consulted, and only the base text is returned.
            if(gameFlowManager.CurrentGameState == GameState.InGame)
			{
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    developingString += "\n\n<b>[" + UpgradeAName + "]</b> " + DEADLY_AIM_CRIT_INCREASE * 100 + "% crit for all attacks fired";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    developingString += "\n\n<b>[" + UpgradeBName + "]</b> " + WHIPLASH_KNOCKBACK_INCREASE + " knockback for all attacks fired";
                }
            }            
            
            return developingString;
        }
	}
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ATTACKS_EFFECTED_COUNT, TIME_BETWEEN_ATTACKS_REDUCTION * 100);
	protected override string GetUpgradeAShortDescription() => string.Format(base.GetUpgradeAShortDescription(), DEADLY_AIM_CRIT_INCREASE * 100);
	protected override string GetUpgradeBShortDescription() => string.Format(base.GetUpgradeBShortDescription(), WHIPLASH_KNOCKBACK_INCREASE);
	public override string UpgradeADescription => string.Format(base.UpgradeADescription, DEADLY_AIM_CRIT_INCREASE * 100);
	public override string UpgradeBDescription => string.Format(base.UpgradeBDescription, WHIPLASH_KNOCKBACK_INCREASE);
	public override int BaseMaxCharges => 2;
    public override int BaseCost => 0;
    public override float BaseCooldown => 10;
    public override int BaseNumberOfAttacksBuffed => 7;
    public Color BasicAttackColour => colourManager.GetGeneralAbilityColour();

    /// <summary>
    /// The interval removed at buff start. Example: 0.6 seconds between attacks loses 0.3 here and
    /// gets the same 0.3 back on removal, whatever the interval is by then.
    /// </summary>
    private float amountRemoved;

    protected override void OnBuffAdded()
    {
        base.OnBuffAdded();

        amountRemoved = runManager.CharacterSheet.TimeBetweenAttacks * (TIME_BETWEEN_ATTACKS_REDUCTION);
        runManager.CharacterSheet.TimeBetweenAttacks -= amountRemoved;

        // Upgrade A adds 0.2 to crit chance, so 0.1 becomes 0.3. Upgrade B adds 0.5 knockback.
        if(runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            runManager.CharacterSheet.CriticalStrikeChance += DEADLY_AIM_CRIT_INCREASE;
        }

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            runManager.CharacterSheet.KnockbackPower += WHIPLASH_KNOCKBACK_INCREASE;
        }
    }

    protected override void OnBuffRemoved()
    {
        base.OnBuffRemoved();
        runManager.CharacterSheet.TimeBetweenAttacks += amountRemoved;

        // The flags are read again here, so removal mirrors the add only if neither upgrade
        // changed while the buff was active.
        if (runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            runManager.CharacterSheet.CriticalStrikeChance -= DEADLY_AIM_CRIT_INCREASE;
        }

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            runManager.CharacterSheet.KnockbackPower -= WHIPLASH_KNOCKBACK_INCREASE;
        }
    }
}

/*
 * Equip only sets the HasInsiderTrading flag on the character sheet. A proc is counted only when
 * the most recently bought talent is a Cash Out talent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class InsiderTradingTalent : OnTalentLearntTalent
{
    public const int COST_MULTIPLIER = 2; 

    public override string ReferenceName => "Insider Trading";

    public override string Description =>
        "Cash Out Talents are free. " +
        "All Talents inside Talent Shops are free until you reroll" + 
        StringUtility.FormatTextToReferenceStyle("this is not financial advice");

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override void Equip()
    {
        runManager.CharacterSheet.HasInsiderTrading = true;
    }

    public override void ProcTalent()
    {
        // Every other purchase passes through without calling the base proc.
        if (mostRecentPurchasedTalent is CashOutTalent)
        {
            base.ProcTalent();
        }
    }
}

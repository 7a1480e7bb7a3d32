/*
 * On equip, gives gold and picks a random unpurchased cash-out talent from the Common pool whose
 * tree position lies within a distance band from this talent. It buys that talent and takes its
 * cost back off the talent points spent. After timed delays it calls TryFocus on the talent, then
 * opens its shop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ClubCardTalent : Talent
{
    /// <summary>
    /// 1180 * 0.75 = 885. Candidates must lie farther than this and no farther than 2655.
    /// </summary>
    public const float MINIMUM_DISTANCE_FROM_TALENT = 1180f * 0.75f;
    public const float MAXIMUM_DISTANCE_FROM_TALENT = 2655f;
    private const int GOLD_TO_GAIN = 25;

    public override string ReferenceName => "Club Card";
    public override string Description => $"Gain {GOLD_TO_GAIN} Gold. Learn a random Cash Out Talent somewhere on the Talent Tree";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GOLD_TO_GAIN);
    }

    public override void Equip()
    {
        runManager.PlayerInstance.GainResource(GOLD_TO_GAIN);
        CashOutTalent talent = GetRandomCashOutTalentTalent();
        if (talent != null)
        {
            talent.ManuallyEnterShop = true;
            talentManager.PurchaseTalent(talent);
            runManager.TalentPointsSpent -= talent.Cost;
            // The focus runs 0.35s after equip and the shop opens 1.25s after that, about 1.6s in
            // total.
            qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener((TimedEvent) =>
            {
                talent.TryFocus(-1f, true, true, false);
                qn.AddTimedEvent(1.25f).OnTimedEventEnded.AddListener((timed_event) => talent.EnterShop());
            });
        }
    }

    public CashOutTalent GetRandomCashOutTalentTalent()
    {
        List<Talent> allPossibleTalents = talentManager.GetAllTalentsOfRarity(TalentRarity.Common).Where((t) => IsValidShopTalent(t)).ToList();
        if (allPossibleTalents.Count > 0)
            return allPossibleTalents[Random.Range(0, allPossibleTalents.Count)] as CashOutTalent;
        return null;
    }

    private bool IsValidShopTalent(Talent talent)
    {
        if (talent.Purchased)
            return false;
        if (!(talent is CashOutTalent))
            return false;
        if (Vector3.Distance(talent.Position, Position) <= MINIMUM_DISTANCE_FROM_TALENT)
            return false;
        if (Vector3.Distance(talent.Position, Position) > MAXIMUM_DISTANCE_FROM_TALENT)
            return false;
        return true;
    }
}

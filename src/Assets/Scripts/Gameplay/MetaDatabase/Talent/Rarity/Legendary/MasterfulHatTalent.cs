/*
 * On equip, buys one randomly picked Portal-rarity talent for the player and refunds its cost. The
 * portal talents are copied into a list once, and an index is drawn with integer Random.Range,
 * whose upper bound is exclusive, so the index is always in range. An empty list leaves the equip
 * with no effect.
 */
using System.Linq;
using UnityEngine;

public class MasterfulHatTalent : Talent
{
    public override string ReferenceName => "Masterful Hat";

    public override string Description => "Enter a random Portal and move to a new Talent Tree leaving this one behind";

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(WisdomIsPowerChallenge);

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public const float MINIMUM_DISTANCE_FROM_TALENT = 295f * 3f;
    public const float MAXIMUM_DISTANCE_FROM_TALENT = 885f * 3f;

    public override void Equip()
    {
        System.Collections.Generic.List<Talent> all_portal_talents = talentManager.GetAllTalentsOfRarity(TalentRarity.Portal).ToList();

        if (all_portal_talents.Count <= 0)
        {
            return;
        }

        Talent random_portal = all_portal_talents[Random.Range(0, all_portal_talents.Count)];

        if (random_portal != null)
        {
            talentManager.PurchaseTalent(random_portal);
            // Lowering TalentPointsSpent by the portal's Cost after the purchase makes the portal
            // cost nothing overall.
            runManager.TalentPointsSpent -= random_portal.Cost;
        }
    }
}

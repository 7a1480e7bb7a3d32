/*
 * Quest variant that requires two rare, non-ability talents to be learnt.
 */
using UnityEngine;

public class LearnRareTalentsQuest : LearnTalentsQuest
{
    protected override TalentRarity rarityRequirement => TalentRarity.Rare;

    protected override int talentRequirement => 2;
}

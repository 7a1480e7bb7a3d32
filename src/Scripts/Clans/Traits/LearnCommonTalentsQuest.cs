/*
 * Quest variant that requires eight common, non-ability talents to be learnt.
 */
using UnityEngine;

public class LearnCommonTalentsQuest : LearnTalentsQuest
{
    protected override TalentRarity rarityRequirement => TalentRarity.Common;

    protected override int talentRequirement => 8;
}

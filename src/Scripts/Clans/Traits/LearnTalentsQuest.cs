/*
 * Counts non-ability talents of one rarity learnt during the run and reports progress toward a
 * target that subclasses set (ten common in the base). Initialise must run so it listens to
 * TalentManager.OnTalentLearnt.
 */
using UnityEngine;

public class LearnTalentsQuest : Quest
{
    /// <summary>
    /// Fills the localised template with the target count and the rarity name.
    /// </summary>
    public override string QuestDescription => string.Format(base.QuestDescription, talentRequirement, rarityRequirement.ToString()  );

    private int talentsLearnt;

    public override string QuestProgress => talentsLearnt.ToString()+"/"+talentRequirement.ToString();

    public override bool QuestRequirementFulfilled => talentsLearnt >= talentRequirement;

    /// <summary>
    /// Clamped so counts past the target, such as 12 of 10, still read 1.
    /// </summary>
    public override float QuestProgressRatio => Mathf.Clamp01((float)talentsLearnt / (float)talentRequirement);

    protected override string LocalizationReference => "LearnTalents";

    protected virtual TalentRarity rarityRequirement => TalentRarity.Common;

    protected virtual int talentRequirement => 10;

    public override void Initialise()
    {
        base.Initialise();
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        if(talent.IsAbilityTalent) { return; }
        if(talent.Rarity != rarityRequirement) { return; }
        talentsLearnt ++;

        // With Tall Tale each qualifying talent counts twice, so a target of 8 can be met after 4
        // talents.
        if(runManager.CharacterSheet.HasTallTale)
        {
            talentsLearnt ++;
            runManager.OnTallTaleProcced.Invoke();
        }
    }
}

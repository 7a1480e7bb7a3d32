/*
 * After each completed night, the listener added in Equip enters potion crafting through the run
 * manager and then counts a proc; nothing is stored between nights.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class RegularPracticeTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Regular Practice"; }
    }

    public override string Description
    {
        get { return "At the end of each Night you Craft Potions"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatLorgeChallenge);

    public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        runManager.EnterPotionCrafting();

        ProcTalent();
    }
}

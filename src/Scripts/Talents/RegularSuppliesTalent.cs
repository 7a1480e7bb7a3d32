/*
 * At the end of each night, gives one random charge-using ability CHARGES_TO_ADD more charges and
 * resets its charges.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RegularSuppliesTalent : Talent
{
    private const int CHARGES_TO_ADD = 2; // <- EDITABLE

    public override string ReferenceName
    {
        get { return "Regular Supplies"; }
    }

    public override string Description
    {
        get { return "At the end of each Night a random Ability gains " + CHARGES_TO_ADD.ToString() + " additional Maximum Charges"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatGooglyChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), CHARGES_TO_ADD);
    }

    public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // OrderBy computes one random key per ability, so the first after sorting is a random pick
        // among those with AbilityUsesCharges. If none qualify, it returns null.
        Ability ability = runManager.CharacterSheet.AbilityList.Where(a => a.AbilityUsesCharges).OrderBy(a => UnityEngine.Random.value).FirstOrDefault();
        // With no eligible ability there is no change and no proc.
        if (ability == null)
            return;
        ability.AbilitySpecificChargesAddition += CHARGES_TO_ADD;
        // ResetCharges runs after the raise, so it works from the new addition.
        ability.ResetCharges();

        ProcTalent();
    }
}

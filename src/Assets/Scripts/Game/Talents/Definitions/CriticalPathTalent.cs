/*
 * On proc, picks one ability at random from the character's ability list and activates it as
 * coming from a talent. Ultimate abilities are excluded, as are abilities that cannot be used from
 * an external source. The crit counting and the cooldown that trigger the proc come from
 * CriticalHitCountTalent.
 */
using System.Linq;

public class CriticalPathTalent : CriticalHitCountTalent
{
    public override int BaseCriticalHitRequirement => 25;

    public override string ReferenceName => "Critical Path";
    public override string Description => "Critically Striking " + this.CriticalHitRequirement.ToString() + " enemies causes a random Ability to activate";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.CriticalHitRequirement);

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The filter is built again on every proc, so abilities gained or changed during the run
        // are included.
        var validAbilities = this.runManager.CharacterSheet.AbilityList.Where(a => a.IsUltimateAbility == false && a.CanBeUsedFromExternalSource == true).ToList();

        // The int overload of Random.Range excludes its upper bound, so the index always falls
        // between 0 and Count - 1.
        validAbilities[UnityEngine.Random.Range(0, validAbilities.Count)].Activate(from_talent: true);
    }
}

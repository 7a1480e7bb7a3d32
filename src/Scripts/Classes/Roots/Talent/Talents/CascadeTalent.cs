/*
 * On each Ability use, a 25% roll may add one Shuriken to the clip. Every shot added this way is
 * tracked and taken back when the Night completes.
 */
using UnityEngine;

public class CascadeTalent : OnAbilityUseTalent
{
    private const float PROC_CHANCE = 0.25f;
    /// <summary>
    /// Count of shots added since the last Night ended, so OnNightComplete removes exactly these
    /// and leaves other clip bonuses in place.
    /// </summary>
    private int shotsPerClipAdded;

    public override string ReferenceName
    {
        get
        {
            return "Cascade";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you use an Ability you have a " + 25f.ToString() + "% chance to add a Shuriken to your clip until the end of the Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 25f);
    }

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnNightComplete));
    }

    public override void ProcTalent(Ability ability)
    {
        // A roll above 0.25 stops here; for example 0.3 fails, and 0.2 goes on to the base
        // overload.
        if (Random.value > PROC_CHANCE)
            return;
        base.ProcTalent(ability);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        ++this.runManager.CharacterSheet.ShotsPerClip;
        ++this.shotsPerClipAdded;
    }

    private void OnNightComplete()
    {
        this.runManager.CharacterSheet.ShotsPerClip -= this.shotsPerClipAdded;
        this.shotsPerClipAdded = 0;
    }
}

/*
 * Gives one random Ability on equip when the character has room for more, then watches every
 * Ability use. The first time in a Night that every Ability is on Cooldown, it waits half a second
 * and resets all Cooldowns. A per-Night flag is set when this triggers and cleared by the
 * Night-complete event, which limits the reset to once per Night.
 */
using UnityEngine;

public class BalanceTalent : Talent
{
    /// <summary>
    /// Set as soon as the reset is scheduled, not when it fires, so Ability uses during the
    /// half-second wait cannot schedule a second reset; only OnNightComplete clears it.
    /// </summary>
    private bool activatedThisNight;

    public override string ReferenceName
    {
        get
        {
            return "Balance";
        }
    }

    public override string Description
    {
        get
        {
            string str = "";
            // A null runManager means no run is active, so the learn clause shows; during a run it
            // shows only at three or fewer Abilities, matching PrefixActive.
            if (this.runManager == null || this.runManager.CharacterSheet.AbilityList.Count <= 3)
            {
                str += "Learn a random Ability. ";
            }
            str += "Once per Night, when all of your Abilities are on Cooldown their Cooldowns are instantly reset";
            return str;
        }
    }

    public override bool HasEnhancement
    {
        get
        {
            return !this.activatedThisNight;
        }
    }

    protected override bool PrefixActive()
    {
        return this.runManager == null || this.runManager.CharacterSheet.AbilityList.Count <= 3;
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override void Equip()
    {
        if (this.runManager.CanGainMoreAbilities)
            this.LearnRandomAbility();
        this.runManager.OnAbilityUsed.AddListener(new UnityEngine.Events.UnityAction<Ability>(this.OnAbilityUsed));
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnNightComplete));
    }

    private void OnAbilityUsed(Ability ability)
    {
        if (this.activatedThisNight)
            return;
        // With an empty Ability list the loop never returns early, so the reset is still
        // scheduled.
        for (int index = 0; index < this.runManager.CharacterSheet.AbilityList.Count; ++index)
        {
            if (!this.runManager.CharacterSheet.AbilityList[index].AbilityIsOnCooldown)
                return;
        }
        this.activatedThisNight = true;
        this.qn.AddTimedEvent(0.5f).OnTimedEventEnded.AddListener(new UnityEngine.Events.UnityAction<TimedEvent>(this.OnTimedEventEnded));
    }

    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        this.ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        for (int index = 0; index < this.runManager.CharacterSheet.AbilityList.Count; ++index)
            this.runManager.CharacterSheet.AbilityList[index].ResetCooldown();
    }

    private void LearnRandomAbility()
    {
        Ability ability = (Ability)System.Activator.CreateInstance(this.runManager.CharacterClass.GetRandomAbilityType());
        this.runManager.AddAbility(ability, this);
    }

    private void OnNightComplete()
    {
        this.activatedThisNight = false;
    }
}

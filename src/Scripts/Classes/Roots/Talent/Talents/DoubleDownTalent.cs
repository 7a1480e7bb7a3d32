/*
 * Equip force-completes the current Clan Quest, then runs two one-shot listeners in sequence. The
 * first completion raises trophies per quest by one and arms the second listener. The second
 * completion procs the talent and removes that extra trophy.
 */
using UnityEngine;

public class DoubleDownTalent : Talent
{
    /// <summary>
    /// True between the two completions; HasEnhancement reports it only while the base also allows
    /// an enhancement.
    /// </summary>
    private bool pendingProc;

    public override string ReferenceName
    {
        get
        {
            return "Double Down";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete your current Clan Quest. The next Clan Quest you complete grants an additional Trophy";
        }
    }

    public override bool HasEnhancement
    {
        get
        {
            if (base.HasEnhancement)
                return this.pendingProc;
            return false;
        }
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
        this.runManager.CurrentQuest.ForceCompleted = true;
        this.runManager.OnQuestComplete.AddListener(new UnityEngine.Events.UnityAction<Quest>(this.OnFirstQuestComplete));
    }

    private void OnFirstQuestComplete(Quest quest)
    {
        // Each handler removes itself before the next is added, so every completion advances the
        // chain by one step and the trophy bonus is added and removed once.
        this.runManager.OnQuestComplete.RemoveListener(new UnityEngine.Events.UnityAction<Quest>(this.OnFirstQuestComplete));
        this.pendingProc = true;
        ++this.runManager.CharacterSheet.TrophiesPerQuest;
        this.runManager.OnQuestComplete.AddListener(new UnityEngine.Events.UnityAction<Quest>(this.OnSecondQuestComplete));
    }

    private void OnSecondQuestComplete(Quest quest)
    {
        this.ProcTalent();
        this.pendingProc = false;
        --this.runManager.CharacterSheet.TrophiesPerQuest;
        this.runManager.OnQuestComplete.RemoveListener(new UnityEngine.Events.UnityAction<Quest>(this.OnSecondQuestComplete));
    }
}

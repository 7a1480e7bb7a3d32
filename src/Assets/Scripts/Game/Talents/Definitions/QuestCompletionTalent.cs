/*
 * Subscribes to OnQuestComplete when equipped and procs the talent whenever Random.value does not
 * exceed procChance. The default chance of 1 makes every quest proc, and subclasses lower it.
 */
using UnityEngine;

public abstract class QuestCompletionTalent : Talent
{
    protected virtual float procChance => 1f;

    public override void Equip()
    {
        this.runManager.OnQuestComplete.AddListener(this.OnQuestComplete);
    }

    private void OnQuestComplete(Quest quest)
    {
        // A value above procChance skips the proc. With the default of 1, nothing is skipped.
        if (Random.value > this.procChance) { return; }

        this.ProcTalent();
    }
}

/*
 * Grants a level on equip and then buys the nearest unpurchased talent directly above this one for
 * free. If the talent panel is playing its focus tween, the search waits for OnFocusTweenComplete.
 * The search walks up to 20 steps upward, focusing each talent it finds. At the first one not yet
 * purchased, it schedules the purchase after 0.35 s and refunds its cost from TalentPointsSpent.
 */
using UnityEngine;

public class ShadowStepTalent : Talent
{
    /// <summary>
    /// Reference to the talent panel.
    /// </summary>
    private TalentPanel talentPanel;

    public override string ReferenceName => "Shadow Step";
    public override string Description => "Level Up. You also learn the next unlearned Talent above this";

    public override TalentRarity Rarity => TalentRarity.Rare;

    /// <summary>
    /// Whether this talent is able to appear as a Mystery Talent from Mystery Boxes or not.
    /// </summary>
    public override bool CanBeMysteryTalent => false;

    public override void Equip()
    {
        // The panel is cached because ActivateTalent may run later from the tween callback.
        this.talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();

        this.runManager.GainExperience(this.runManager.ExperienceForNextLevelUp, invoke_level_up: true);

        // A running focus tween delays the search until the tween finishes. With no tween, the
        // search runs at once.
        if(this.talentPanel.FocusTween != null)
        {
            this.talentPanel.OnFocusTweenComplete.AddListener(this.ActivateTalent);
        }
        else
        {
            this.ActivateTalent();
        }
    }

    private void ActivateTalent()
    {
        // Detaches itself so that later focus tweens do not start another search.
        this.talentPanel.OnFocusTweenComplete.RemoveListener(this.ActivateTalent);

        // Each step looks one CardinalUpOffset further above Position. Empty positions are
        // skipped, not treated as the end, so a gap does not stop the search before step 20.
        for (int i = 0; i < 20; i++)
        {
            Vector2 searchPosition = this.Position + ((float)(i + 1)) * TalentStructure.CardinalUpOffset;

            if (this.talentManager.TalentsByPosition.ContainsKey(searchPosition) == true)
            {
                Talent searchTalent = this.talentManager.TalentsByPosition[searchPosition];

                // Every talent found is focused, including purchased ones that are passed over.
                searchTalent.TryFocus(-1f, forced: true, clear_tooltips: true);

                // Only the first unpurchased talent is acted on. The return stops the loop right
                // after its purchase is scheduled.
                if(searchTalent.Purchased == false)
                {
                    this.qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener((TimedEvent TimedEvent) =>
                    {
                        this.talentManager.PurchaseTalent(searchTalent);
                        // Reduces TalentPointsSpent by the talent's cost, so the extra talent uses
                        // no points.
                        this.runManager.TalentPointsSpent -= searchTalent.Cost; // Refund the cost
                    });
                    
                    return;
                }

            }
        }
    }
}

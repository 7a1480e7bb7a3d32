/// <summary>
/// Grants one level shortly after it is equipped and sets HasCrescentLeap on the character sheet.
/// From then on, each purchase of a different talent procs this talent while the flag is set. The
/// flag is cleared on such a purchase unless the purchased talent is itself a Crescent Leap, in
/// which case the flag carries over to the next purchase.
/// </summary>
public class CrescentLeapTalent : Talent
{
    public override string ReferenceName => "Crescent Leap";
    public override string Description => "Level Up. The next Talent you learn can be any Talent in your Vision Range";
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override void Equip()
    {
        // Equip does not level up directly. It schedules the level-up through a 0.1 s timed event
        // and continues in OnTimedEventEnded.
        this.qn.AddTimedEvent(0.1f).OnTimedEventEnded.AddListener(this.OnTimedEventEnded);
    }

    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        this.runManager.GainExperience(this.runManager.ExperienceForNextLevelUp, invoke_level_up: true);
        this.runManager.CharacterSheet.HasCrescentLeap = true;

        // The listener is added only after the flag is set, and it is never removed. Once the flag
        // is false, later purchases return at the first check.
        this.talentManager.OnTalentPurchased.AddListener(this.OnTalentPurchased);
    }

    private void OnTalentPurchased(Talent talent)
    {
        if(this.runManager.CharacterSheet.HasCrescentLeap == false) { return; }

        if(talent == this) { return; }

        this.ProcTalent();

        // Another Crescent Leap purchase leaves the flag set, so the effect waits for the next
        // non-Crescent Leap talent.
        if(talent is CrescentLeapTalent == true) { return; }

        this.runManager.CharacterSheet.HasCrescentLeap = false;
    }
}

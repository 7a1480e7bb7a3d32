/// <summary>
/// Adds one orbital when equipped. On each level up it raises orbital speed, and the raise built up
/// so far is removed either two seconds later or when the night completes.
/// </summary>
public class FatefulKnowledgeTalent : OnLevelUpTalent
{
    private const float DURATION = 2f;

    public const float ORB_SPEED_INCREASE = 1f;

    private float speedAdded;

    // Properties
    public override string ReferenceName => "Orbular Knowledge";

    public override string Description => $"Gain an Orb that permanently orbits you. On Level Up your Orbs gain {100f}% speed for the next {2f} seconds";

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 1f * 100f, 2f);

    public override void Equip()
    {
        base.Equip();
        this.runManager.CharacterSheet.AddOrbitals(1);
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Tracks the amount that AddOrbitalSpeed returns, not the requested 1, and removal
        // subtracts that same tracked sum.
        this.speedAdded += this.runManager.CharacterSheet.AddOrbitalSpeed(ORB_SPEED_INCREASE);
        var timedEvent = qn.AddTimedEvent(DURATION);
        timedEvent.OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event)
        {
            this.RemoveBuff();
        });
    }

    private void OnDayComplete()
    {
        this.RemoveBuff();
    }

    private void RemoveBuff()
    {
        // Removes every stacked raise at once: procs at 0 s and 1 s both end at 2 s, and the timer
        // at 3 s then subtracts 0.
        this.runManager.CharacterSheet.OrbitalSpeed -= this.speedAdded;
        this.speedAdded = 0f;
    }
}

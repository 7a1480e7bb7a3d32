/*
 * Ultimate ability that for ten seconds makes basic attacks fire three shots and re-casts each
 * other ability the player uses after a short random delay. While active, it also shows a buff
 * sprite and swaps the camera's chromoprism. A single timed event holds the buff: casting while it
 * runs only restarts the timer, and its end handler restores the shot count, chromoprism, listener
 * and sprite. Adding the ability raises the maximum ability count to 5 and hooks night completion
 * to end the buff immediately.
 */
using System.Linq;
using UnityEngine;

public class SingularityAbility : Ability
{
    public override string ReferenceName { get { return "Singularity"; } }
    public override string Description { get { return "For the next " + BUFF_DURATION.ToString() + " seconds your Basic Attacks fire " + SHURIKENS_TO_FIRE.ToString() + " Shurikens and your other Abilities cast again after a short delay " + StringUtility.FormatTextToReferenceStyle("Ultimate Abilities also grant a 5th Ability Slot"); } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BUFF_DURATION, SHURIKENS_TO_FIRE);

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 60; } }
    public override bool HasMomentum => true;

    public override bool IsUltimateAbility => true;

    public virtual Color BuffLightColor => (Color.green + Color.white) / 2;

    const int SHURIKENS_TO_FIRE = 3;
    const float BUFF_DURATION = 10;
    public const float AVERAGE_CAST_DELAY = 0.35f;
    public const float CAST_DELAY_VARIANCE = 0.25f;
    CameraManager cameraManager;
    TimedEvent buffEvent;
    int basicAttacksAdded;

    Chromoprism originalChromoprism;

    public override void Add()
    {
        base.Add();

        runManager.CharacterSheet.MaximumAbilityCount = 5;
        cameraManager = Manager.Get<CameraManager>();
        // Subscribed once, when the ability is added, so this hook outlives individual buffs and
        // can end whichever one is running.
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // Nothing to end when no buff is running.
        if (buffEvent == null)
            return;

        buffEvent.EndImmediately();
    }

    protected override void Cast()
    {
        if (buffEvent != null)
        {
            buffEvent.ResetDuration(BUFF_DURATION);
            return;
        }

        buffEvent = gameEventsManager.AddTimedEvent(BUFF_DURATION);
        buffEvent.OnTimedEventEnded.AddListener(OnBuffEnded);

        // Stores the difference so the exact change can be reversed. With 1 shot per basic attack
        // this adds 2; with 4 already, it adds -1 and lowers the count to 3 for the buff.
        basicAttacksAdded = SHURIKENS_TO_FIRE - runManager.CharacterSheet.ShotsPerBasicAttack;
        runManager.CharacterSheet.AddShotsPerBasicAttack(basicAttacksAdded);

        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);

        // Recorded so the replacement is chosen from the other chromoprisms, compared by type
        // name.
        originalChromoprism = cameraManager.GetCurrentChromoprism();

        System.Collections.Generic.List<Chromoprism> viableChromoprisms = cameraManager.AllChromoprisms.Where((c) => c.GetType().Name != originalChromoprism.GetType().Name).ToList();
        // Random.Range with an int maximum excludes that maximum, so every index in the filtered
        // list can be chosen.
        Chromoprism newChromoprism = viableChromoprisms[Random.Range(0, viableChromoprisms.Count)];
        cameraManager.SetOverrideChromoprism(newChromoprism);
    }

    private void OnBuffEnded(TimedEvent timed_event)
    {
        buffEvent = null;
        // Passing null clears the override set when the buff started.
        cameraManager.SetOverrideChromoprism(null);
        runManager.CharacterSheet.AddShotsPerBasicAttack(-basicAttacksAdded);
        basicAttacksAdded = 0;
        runManager.OnAbilityUsed.RemoveListener(OnAbilityUsed);
        playerUnit.DeactivateBuffSprite(ID);
    }

    private void OnAbilityUsed(Ability ability)
    {
        // 0.35 ± 0.25 gives a delay between 0.1 and 0.6 seconds.
        float castDelay = AVERAGE_CAST_DELAY + Random.Range(-CAST_DELAY_VARIANCE, CAST_DELAY_VARIANCE);
        gameEventsManager.AddTimedEvent(castDelay).OnTimedEventEnded.AddListener((timed_event) =>
        {
            // Re-activates the used ability with the given flags, then calls ProcAbility for this
            // ability.
            ability.Activate(true, false, false);
            ProcAbility();
        });
    }
}

/*
 * Defines an Alchemist challenge where each ability use is echoed by up to two delayed extra
 * activations, paid for with one extra enemy per wave. Loadout setup caches the event manager and
 * hooks ability use. Run setup widens both spawn bounds and arms a first-talent hook that swaps
 * the starting ability's second ingredient and grows its charges.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigGulpChallenge : ChallengeData
{
    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string IconReference { get { return "KingSize"; } }
    public override string SkinReference { get { return typeof(BottleHeadSkin).ToString(); } }

    public override int MasteryCompletionRequirement { get { return 15; } }

    private GameEventsManager gameEventsManager;
    private const int ADDITIONAL_USES_PER_USE = 2;
    private const int ADDITIONAL_ENEMY_WAVE_SIZE = 1;

    protected override List<string> GetNeutralLines()
    {
        List<string> lines = base.GetNeutralLines();

        lines[0] = string.Format(lines[0], ADDITIONAL_USES_PER_USE);

        return lines;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();

        lines[0] = string.Format(lines[0], ADDITIONAL_ENEMY_WAVE_SIZE);

        return lines;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> added_abilities = new List<Ability>();
            added_abilities.Add(new PotionLanceAbility());
            return added_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        gameEventsManager = Manager.Get<GameEventsManager>();

        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
        levelManager.MinEnemiesToSpawn += ADDITIONAL_ENEMY_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn += ADDITIONAL_ENEMY_WAVE_SIZE;
    }

    private void OnAbilityUsed(Ability ability)
    {
        // Echoes are capped by the charges left: with 1 charge remaining only one echo fires, and
        // with 5 remaining two fire, at 0.5 and 1.0 seconds.
        int additional_uses = Mathf.Min(ADDITIONAL_USES_PER_USE, ability.ChargesRemaining);
        float total_time = 0.5f;
        for (int i = 0; i < additional_uses; i++)
        {
            // Copies the loop counter so each delegate captures its own delay index.
            int j = i;
            gameEventsManager.AddTimedEvent(total_time * (j + 1)).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event)
            {
                ability.Activate(true, true, true);
            });
        }
    }

    private void OnTalentLearnt(Talent talent)
    {
        Ability ability = runManager.CharacterSheet.Abilities[0];
        ability.SecondIngredient = HerbType.Cinderoot;
        // Adds the current remaining-charge count both to the ability's charge bonus and as
        // immediately granted charges.
        ability.AbilitySpecificChargesAddition += ability.ChargesRemaining;
        ability.GainCharges(ability.ChargesRemaining);

        // Unsubscribes after the first talent so the charge increase happens once.
        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}

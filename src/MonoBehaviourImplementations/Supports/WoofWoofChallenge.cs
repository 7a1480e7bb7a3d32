/*
 * Sets up a summoner challenge with a puppy skin. The player is permanently blinded, and each
 * blinded basic attack fires a good-boy helper, with at most two tracked at once. ApplyRunSettings
 * clears the tracked helpers, subscribes to the blinded-attack and night-complete events, fixes
 * the time between attacks at 0.25 s and records that value, and swaps entries in the talent and
 * ability pools. The goodBoys list is shared by the handlers: the attack handler adds to it, a
 * helper's destruction removes it, and night completion empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WoofWoofChallenge : ChallengeData
{
    private const int MAXIMUM_GOOD_BOYS = 2;
    
    /// <summary>
    /// Kept for the whole challenge and used only to fire helpers through ForceFireProjectile; it
    /// is not given to the player here.
    /// </summary>
    private SummonGoodBoyAbility summonGoodBoyAbility = new();
    
    private List<Helper> goodBoys = new();
    
    /// <summary>
    /// Recorded right after the 0.25 s override, so later fire-rate ratios compare against 0.25.
    /// </summary>
    private float initialTimeBetweenBasicAttacks;
    /// <summary>
    /// Multiplied by the fire-rate ratio to get each new helper's movement speed.
    /// </summary>
    private float baseGoodBoySpeedRatio = 1.5f;
    
    public override string ClassReference => "SummonerClass";
    public override string IconReference => "SummonGoodBoy";

    public override string SkinReference => typeof(PuppySkin).ToString();
    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetNeutralLines()
    {
        var text = base.GetNeutralLines();
        text[0] = string.Format(text[0], MAXIMUM_GOOD_BOYS);
        return text;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new TheHordeAbility()
    };

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        
        // Clearing at run start drops helpers still tracked from an earlier run of this instance,
        // so the cap starts at zero.
        goodBoys.Clear();
        
        // Blind player permanently
        runManager.CharacterSheet.IsBlinded = true;
        runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);

        // Override basic attack cooldown
        runManager.CharacterSheet.TimeBetweenAttacks = 0.25f;
        // Read back after the assignment, so this holds 0.25 unless the character sheet's setter
        // changes the value.
        initialTimeBetweenBasicAttacks = runManager.CharacterSheet.TimeBetweenAttacks;
        
        // Overwrite talent pools
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(BombHelperTalent));
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(FlameHelperTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(MessySacrificeTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(ViciousSacrificeTalent));

        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(SpookySlitherTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(BookOfSoulsTalent));
        
        // Remove SummonGoodBoy and CallOfTheHaunted from the ability pool
        runManager.CharacterClass.RunData.AbilityTypes.Remove(typeof(SummonGoodBoyAbility));
        // The two abilities removed here are SummonGoodBoy, which this challenge fires itself, and
        // CallOfTheHaunted.
        runManager.CharacterClass.RunData.AbilityTypes.Remove(typeof(CallOfTheHauntedAbility));
        
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // Helpers that are still alive are only untracked, not destroyed, so after each night up
        // to two more can be summoned on top of them.
        goodBoys.Clear();
    }

    private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
    {
        // The cap counts tracked helpers, and a slot frees up only when OnGoodBoyDestroyed or
        // night completion removes one.
        if (goodBoys.Count >= MAXIMUM_GOOD_BOYS)
        {
            return;
        }
        
        var goodBoy = (Helper)summonGoodBoyAbility.ForceFireProjectile(direction);
        // Faster attacks make faster helpers. If talents bring the time between attacks to 0.2 s,
        // the ratio is 0.25 / 0.2 = 1.25 and the speed ratio is 1.875.
        float fireRateRatio = initialTimeBetweenBasicAttacks / runManager.CharacterSheet.TimeBetweenAttacks;
        float movementSpeedRatio = fireRateRatio * baseGoodBoySpeedRatio;
        goodBoy.SetMovementSpeedRatioOverride(movementSpeedRatio);
        goodBoy.KnockbackOverride = 0.25f;
        // Subscribing here is what lets a destroyed helper give its slot back under the cap.
        goodBoy.OnAttackDestroyed.AddListener(OnGoodBoyDestroyed);
        goodBoys.Add(goodBoy);
    }

    private void OnGoodBoyDestroyed(Attack attack)
    {
        // The pattern check skips any Attack that is not a Helper before removing it.
        if (attack is not Helper goodBoy)
        {
            return;
        }
        
        goodBoys.Remove(goodBoy);
    }
}

/*
 * Sets up a warrior challenge with a mushroom skin: it adds the Smushroom enemy, one talent and
 * one ability, and puts numbers into the description templates. At run start it multiplies the
 * Smushroom spawn weight by 1.5 and sets the elite probability to 1. It also subscribes to night
 * completion, and each completed night makes the character 0.1 larger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class CottageCoreChallenge : ChallengeData
{
    private const string SMUSHROOM_REFERENCE = "Smushroom";
    private const float SMUSHROOM_SPAWN_PROBABILITY_INCREASE = 0.5f;
    private const float SIZE_INCREASE_PER_NIGHT = 0.1f;
    
    public override string ClassReference => "WarriorClass";
    public override string IconReference => "ExtraLife";
    public override int MasteryCompletionRequirement => 15;
    public override string SkinReference => typeof(MushroomSkin).ToString();

    protected override List<string> GetPositiveLines()
    {
        var text = base.GetPositiveLines();
        // Fills the first positive line's placeholder with 10; the base list needs at least one
        // entry.
        text[0] = string.Format(text[0], 10f);
        return text;
    }
    
    protected override List<string> GetNegativeLines()
    {
        var text = base.GetNegativeLines();
        text[0] = string.Format(text[0], 50f);
        return text;
    }

    public override List<string> AddedEnemyReferences => new()
    {
        SMUSHROOM_REFERENCE
    };
    
    public override List<(Type, int)> AddedTalentTypes => new()
    {
        (typeof(MegaMushTalent), 1),
    };

    public override List<Ability> AddedAbilities => new()
    {
        new AxeTossAbility()
    };

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        
        // Depends on a Smushroom entry being in CurrentEnemies; if there is none, FirstOrDefault
        // returns null and the dereference throws. A weight of 2 becomes 3.
        levelManager.CurrentEnemies.FirstOrDefault(e => e.Enemy.ReferenceName == SMUSHROOM_REFERENCE).ProbabilityWeight
            *= (1 + SMUSHROOM_SPAWN_PROBABILITY_INCREASE);
        
        levelManager.EnemyEliteProbability = 1f;
        
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // The growth is additive, so after five nights the character is 0.5 larger than at the
        // start.
        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE_PER_NIGHT;
    }
}

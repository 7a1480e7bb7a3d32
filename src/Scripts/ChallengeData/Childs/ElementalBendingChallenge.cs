/*
 * Sets up a wizard challenge where the player is blinded and ability power is raised by half.
 * ApplyLoadoutSettings links the player's blinded-basic-attack event to OnBlindedBasicAttackBegun,
 * which passes only the direction to WizardClass.SummonElementalSpriteInDirection.
 * ApplyRunSettings removes two legendary types and replaces the rare, epic and ability pools with
 * fixed lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ElementalBendingChallenge : ChallengeData
{
    private const float ABILITY_POWER = 0.5f;

    public override string ClassReference => "WizardClass";

    public override string IconReference => "Allignment";

    public override string SkinReference => typeof(DemonSkin).ToString();

    public override int MasteryCompletionRequirement => 15;

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();
        // Scaling by 100 turns 0.5 into 50 for the description text.
        lines[0] = string.Format(lines[0], (ABILITY_POWER * 100));
        return lines;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new FireballAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        runManager.CharacterSheet.IsBlinded = true;
        // The bonus is added, so a multiplier of 1 becomes 1.5.
        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER;
        // Each blinded basic attack from here on triggers the sprite summon below.
        runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // If the type is absent, Remove leaves the list unchanged.
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(SecretIngredientTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));

        // Assigning new lists throws away the class's own pools, so only the types listed here
        // stay in the rare, epic and ability pools.
        runManager.CharacterClass.RunData.RareTypes = new List<Type>()
        {
            typeof(EtherealKnowledgeTalent),
            typeof(MagicalHatTalent),
            typeof(EfficacyTalent),
            typeof(InsightTalent),
            typeof(StraightFlushTalent),
            typeof(EtherealCallingTalent),
            typeof(AllignmentTalent)
        };

        runManager.CharacterClass.RunData.EpicTypes = new List<Type>()
        {
            typeof(TheOneRingTalent),
            typeof(RerollTalent),
            typeof(VisionUpTalent),
            typeof(SuperEffectiveTalent),
            typeof(EvocationTalent),
            typeof(FullHouseTalent),
            typeof(GeomancyTalent),
            typeof(DazzlingKnowledgeTalent)
        };

        runManager.CharacterClass.RunData.AbilityTypes = new List<Type>()
        {
            typeof(AwakeningAbility),
            typeof(FrostNovaAbility),
            typeof(LightningBoltAbility),
            typeof(KnowledgeIsPowerAbility),
            typeof(CosmicLanceAbility),
            typeof(MagicMissilesAbility)
        };
    }

    /// <summary>
    /// Position and the two source flags are ignored. Only the attack direction reaches the summon
    /// call.
    /// </summary>
    private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
    {
        WizardClass.SummonElementalSpriteInDirection(direction);
    }
}

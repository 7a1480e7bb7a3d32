/*
 * Grants one ability when the talent is equipped and removes it when unequipped.
 * InitialiseForGameState builds the ability lazily through CreateAbility. Subclasses override
 * CreateAbility to return a fixed ability, and the base version picks a random type from the
 * character class. In game, an unowned talent listens to the run's ability-gained event and
 * rerolls itself on a duplicate type or when the ability cap is reached. Equip and RerollTalent
 * detach that listener, and Unequip reattaches it.
 */
using System.Linq;
using System;

public class AbilityGainTalent : Talent
{
    public Ability AbilityToGain;

    public override int Cost
    {
        get
        {
            // The cost is zero only when a run manager exists and its character sheet marks
            // ability talents as free.
            if (runManager != null && runManager.CharacterSheet.AbilityTalentsAreFree)
            { return 0; }
            return base.Cost;
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override string ReferenceName
    {
        get
        {
            if (AbilityToGain != null)
            {
                return AbilityToGain.DisplayName;
            }

            return "Ability Talent";
        }
    }

    /// <summary>
    /// Description and DisplayName read AbilityToGain directly, so they require it to be non-null.
    /// </summary>
    public override string Description { get { return AbilityToGain.GetDisplayDescription(); } }

    public override string DisplayName
    {
        get
        {
            return AbilityToGain.DisplayName;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return AbilityToGain.GetDisplayDescription();
    }

    public override UnityEngine.Sprite BaseIcon
    {
        get
        {
            if (AbilityToGain != null)
            {
                return AbilityToGain.Icon;
            }

            return null;
        }
    }

    protected virtual Ability CreateAbility()
    {
        // If the class has no ability type to offer, this returns null, and InitialiseForGameState
        // then rerolls the talent in game.
        Type ability_type = runManager.CharacterClass.GetRandomAbilityType();

        if (ability_type == null)
        { return null; }

        // A pending test type replaces the random one and is cleared, so it affects only one
        // created ability. It is consulted only after a non-null random type was found.
        if (talentManager.TestingAbilityType != null)
        {
            ability_type = talentManager.TestingAbilityType;
            talentManager.TestingAbilityType = null;
        }

        // Activator.CreateInstance needs the chosen type to have a public parameterless
        // constructor.
        return (Ability)Activator.CreateInstance(ability_type);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        // An existing ability is kept, so initialising again never replaces it.
        if (AbilityToGain == null)
        {
            AbilityToGain = CreateAbility();
        }

        // Outside InGame only the ability is prepared, with no reroll and no listener.
        if (game_state != GameState.InGame)
        { return; }

        if (AbilityToGain == null)
        {
            RerollTalent();
            return;
        }

        runManager.OnAbilityGainedFromTalent.AddListener(OnAbilityGainedFromTalent);
    }

    public void OnAbilityGainedFromTalent(Ability gained_ability, Talent purchased_talent)
    {
        // With no connections, the talent drops its listener and logs a warning instead of
        // rerolling.
        if (Connections.Count == 0)
        {
            runManager.OnAbilityGainedFromTalent.RemoveListener(OnAbilityGainedFromTalent);
            UnityEngine.Debug.LogWarning("Trying to potentially reroll an unconnected talent?");
            return;
        }
        
        // Owned talents, and talents whose ability the character already has, never reroll here.
        if (runManager.CharacterSheet.PurchasedTalents.Contains(this))
        { return; }

        if (runManager.CharacterSheet.Abilities.Contains(AbilityToGain))
        { return; }

        if (runManager.CharacterSheet.AbilitiesRerollOnDuplicateOrMaxReached)
        {
            // For example, if another talent just granted a Fireball and this one also offers a
            // Fireball, or no more abilities can be gained, the talent rerolls.
            // MostRecentRerollWasFromAbilityCap is set in both cases.
            if (gained_ability.GetType() == AbilityToGain.GetType() || !runManager.CanGainMoreAbilities)
            {
                MostRecentRerollWasFromAbilityCap = true;
                RerollTalent();
            }
        }
    }

    public override Talent RerollTalent(string target_replacement = "", TalentRarity rarity_replacement = TalentRarity.None, string ability_reference = "")
    {
        // The listener is removed before the base reroll, and the ability reference argument is
        // replaced with an empty string.
        runManager.OnAbilityGainedFromTalent.RemoveListener(OnAbilityGainedFromTalent);

        return base.RerollTalent(target_replacement, rarity_replacement, "");
    }

    public override void Equip()
    {
        // An owned talent must not reroll itself, so the listener goes first. The ability is then
        // added with this talent as its source.
        runManager.OnAbilityGainedFromTalent.RemoveListener(OnAbilityGainedFromTalent);
        runManager.AddAbility(AbilityToGain, this);
    }

    public override void Unequip()
    {
        // The unowned talent listens again, so it can reroll later.
        runManager.OnAbilityGainedFromTalent.AddListener(OnAbilityGainedFromTalent);
        runManager.RemoveAbility(AbilityToGain);
    }
}

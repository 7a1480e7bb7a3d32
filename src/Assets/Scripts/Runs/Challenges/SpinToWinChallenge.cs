/*
 * Makes the warrior fight in a spin. After loadout, directional input is disabled and auto-fire is
 * forced on. Every basic attack then turns the input manager's override direction a quarter turn
 * for the next shot. Using any ability flips the turning between clockwise and counterclockwise. A
 * gained Bladestorm has its cost reduction set to its base cost and its cooldown cut by 80%.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0108
#nullable disable warnings

public class SpinToWinChallenge : ChallengeData 
{
	private InputManager inputManager;
	private const float BLADESTORM_COOLDOWN_REDUCTION = 0.8f;

    public override string ClassReference => "WarriorClass";
    public override string IconReference => "Tornado";
    public override string SkinReference => typeof(ProppellerSkin).ToString();
    public override int MasteryCompletionRequirement => 25;

    protected override List<string> GetPositiveLines()
    {
        List<string> list = base.GetPositiveLines();

        // Formats the second positive line as a percentage: 100 × 0.8 gives 80.
        list[1] = String.Format(list[1], 100.0f * BLADESTORM_COOLDOWN_REDUCTION);
        return list;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> list = new List<Ability>();
            list.Add(new BladestormAbility());
            return list;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // Cached here because OnAttackFired reads and writes the override direction on every basic
        // attack.
        inputManager = Manager.Get<InputManager>();
        inputManager.DirectionalInputDisabled = true;
        runManager.PlayerInstance.AutoFireOverrideForceEnabled = true;
        Manager.Get<CombatManager>().OnAttackFired.AddListener(OnAttackFired);
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(MyShadowTalent));
    }

    /// <summary>
    /// Only Bladestorm is changed. For a cooldown of 10, the flat modifier drops by 8.
    /// </summary>
    private void OnAbilityGained(Ability ability)
	{
		BladestormAbility bladestorm = ability as BladestormAbility;

        if(bladestorm == null)
		{
            return;
		}

        bladestorm.CostReduction = (int)bladestorm.BaseCost;
        bladestorm.FlatCooldownModifier -= bladestorm.Cooldown * BLADESTORM_COOLDOWN_REDUCTION;
    }

    private void OnAttackFired(Attack attack)
    {
        // Abilities and other non-basic attacks leave the spin direction untouched.
        if(!attack.IsBasicAttack)
        {
            return;
        }

        Direction current_direction = inputManager.OverrideDirection;
        Direction direction_to_fire = Direction.None;

        // Clockwise steps North→East→South→West→North, and counterclockwise runs the reverse. With
        // no direction set yet, clockwise starts at West and counterclockwise at East.
        switch(current_direction)
        {
            case Direction.North:
                direction_to_fire = attackingClockwise ? Direction.East : Direction.West;
                break;
            case Direction.South:
                direction_to_fire = attackingClockwise ? Direction.West : Direction.East;
                break;
            case Direction.East:
                direction_to_fire = attackingClockwise ? Direction.South : Direction.North;
                break;
            case Direction.West:
                direction_to_fire = attackingClockwise ? Direction.North : Direction.South;
                break;
            case Direction.None:
                direction_to_fire = attackingClockwise ? Direction.West : Direction.East;
                break;
        }

        inputManager.OverrideDirection = direction_to_fire;
    }

    private void OnAbilityUsed(Ability ability)
    {
        attackingClockwise = !attackingClockwise;
    }

    /// <summary>
    /// Starts true, so shots turn clockwise until the first ability is used.
    /// </summary>
    private bool attackingClockwise = true;
}

/*
 * Fires three homing missiles from the player at the start of each night, and marks every third
 * homing missile fired with Burning. Equip subscribes to the level-phase and attack-fired events.
 * missilesFiredSinceProc counts attacks tagged "Homing Missile" and resets whenever a missile is
 * marked. A marked missile takes the Burning color and a collision listener that applies Burning
 * to the enemies it touches.
 */
using UnityEngine;
using System.Collections.Generic;
    using System.Linq;

public class ScorchedEarthTalent : Talent
{
    private const int HOMING_MISSILES_TO_FIRE = 3;
    private const int MISSILE_REQUIREMENT = 3;

    /// <summary>
    /// Never reset at night start, so the count carries over from one night to the next.
    /// </summary>
    private int missilesFiredSinceProc = 0;

    public override string ReferenceName => "Scorched Earth";
    public override string Description => $"You fire {HOMING_MISSILES_TO_FIRE} {GetGameplayElementsToDisplay()[0].PluralName} at the start of each Night. Every 3rd {GetGameplayElementsToDisplay()[0].Name} you fire applies {StatusEffectsToDisplay()[0].Name}";
    public override string Enhancement => string.Format(base.Enhancement, GetGameplayElementsToDisplay()[0].PluralName, StatusEffectsToDisplay()[0].Name);
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new HomingMissileGameplayElement());

        return toReturn;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new BurningStatusEffect());

        return toReturn;
    }

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), HOMING_MISSILES_TO_FIRE, GetGameplayElementsToDisplay()[0].PluralName, GetGameplayElementsToDisplay()[0].Name, StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip()
	{
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        combatManager.OnAttackFired.AddListener(OnAttackFired);
    }

    private void OnAttackFired(Attack attack)
	{
        if (!attack.Tags.Contains("Homing Missile")) {
            return;
        }

        missilesFiredSinceProc++;

        // Example: the 1st and 2nd missiles return here, and the 3rd passes and resets the count
        // to 0. The 6th, 9th and so on are marked in the same way.
        if (missilesFiredSinceProc < 3) {
            return;
        }

        attack.SetColor(StatusEffectsToDisplay()[0].GetColor());
        // The listener is attached to this attack instance only, so unmarked missiles never apply
        // Burning.
        attack.OnAttackCollided.AddListener(OnMissileCollided);
        ProcTalent();

        missilesFiredSinceProc = 0;
    }

    private void OnMissileCollided(Attack attack, Unit unit)
	{
        // Collisions with units that are not EnemyUnit are ignored.
        EnemyUnit enemyUnit = unit as EnemyUnit;

        if (enemyUnit == null) {
            return;
        }

        enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase) {
        if (level_phase != LevelPhase.NightInProgress) {
            return;
        }

        // ProcTalent runs once for the whole volley of three, not once per missile.
        ArcherClass.SpawnHomingMissilesFromPlayerInRandomDirection(HOMING_MISSILES_TO_FIRE);

        ProcTalent();
    }
}

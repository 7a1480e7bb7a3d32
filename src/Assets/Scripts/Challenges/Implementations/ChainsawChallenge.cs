/*
 * Sets up an archer challenge where basic-attack bullets orbit and most of the orbitals are
 * stripped after each night. Loadout setup lowers the enemy bonus speed ratio by 0.2, enlarges
 * waves, and subscribes handlers to the player's basic attack and the level's night-complete
 * events. The combat manager fetched there is what the night handler reads later, so these
 * handlers depend on loadout setup having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChainsawChallenge : ChallengeData {
    private const float ENEMY_MOVEMENT_SPEED_REDUCTION = 0.2f;
    private const float ORBITAL_ARROW_REMOVAL_RATIO = 0.75f;
    private const int ADDITIONAL_ENEMIES_PER_WAVE = 1;

    private CombatManager combatManager;

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "GustQuiver";

    public override int MasteryCompletionRequirement => 5;

    protected override Talent GenerateChallengeRewardTalent() => new MassacreTalent();

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        texts[0] = string.Format(texts[0], ENEMY_MOVEMENT_SPEED_REDUCTION * 100);
        return texts;
    }

    protected override List<string> GetNegativeLines() {
        List<string> texts = base.GetNegativeLines();
        texts[0] = string.Format(texts[0], ADDITIONAL_ENEMIES_PER_WAVE);
        texts[1] = string.Format(texts[1], ORBITAL_ARROW_REMOVAL_RATIO * 100);
        return texts;
    }

    public override List<Ability> AddedAbilities => new() { new HailOfArrowsAbility() };

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();

        combatManager = Manager.Get<CombatManager>();

        levelManager.CurrentEnemyBonusSpeedRatio -= ENEMY_MOVEMENT_SPEED_REDUCTION;
        levelManager.MinEnemiesToSpawn += ADDITIONAL_ENEMIES_PER_WAVE;
        // The maximum grows by twice the minimum's increase, so with 1 extra enemy the range
        // widens by 1 at the bottom and 2 at the top.
        levelManager.MaxEnemiesToSpawn += ADDITIONAL_ENEMIES_PER_WAVE * 2;
        runManager.PlayerInstance.OnBasicAttack.AddListener(OnBasicAttackFired);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnBasicAttackFired(Attack attack) {
        if (attack is Bullet bullet) {
            // Only attacks that are bullets get the orbital movement, and the delay is read from
            // the character sheet on every shot, so it follows later stat changes.
            OrbitalMovementStyle.ApplyMovementStyleToBullet(bullet, runManager.CharacterSheet.GetOrbitalAttackDelay());
        }
    }

    private void OnNightComplete() {
        if (combatManager.ActiveOrbitals.Count == 0) {
            return;
        }

        // Example: 5 active orbitals give floor(3.75) = 3 removals, while 1 orbital gives
        // floor(0.75) = 0, which Max then raises to 1.
        int minimumToRemove = Mathf.FloorToInt(combatManager.ActiveOrbitals.Count * ORBITAL_ARROW_REMOVAL_RATIO);

        for (int i = Mathf.Max(1, minimumToRemove); i > 0; i--) {
            // Each pass takes the first entry again, so the loop relies on RemoveOrbital taking
            // that entry out of ActiveOrbitals.
            combatManager.ActiveOrbitals[0].RemoveOrbital();
        }
    }
}

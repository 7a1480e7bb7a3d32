/*
 * Sets up a ninja run with a fixed clip of 35 shots and a reload time multiplied by 1000, then
 * reshapes the talent, ability and clan pools and strips two enemy types from the spawn lists.
 * Every change happens once in ApplyLoadoutSettings, after the base setup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LockedAndUnloadedChallenge : ChallengeData
{
	private const float RELOAD_TIME_MULTIPLIER = 1000f;
	private const int BASE_CLIP_SIZE = 35;

	public override string ClassReference => nameof(NinjaClass);
	public override string IconReference => "Napsack";
	public override string SkinReference => typeof(HoodedSkin).ToString();
	public override int MasteryCompletionRequirement => 25;

	protected override List<string> GetPositiveLines()
	{
		List<string> base_lines = base.GetPositiveLines();
		// Puts the clip size, 35, into the first positive line's placeholder.
		base_lines[0] = string.Format(base_lines[0], BASE_CLIP_SIZE);
		
		return base_lines;
	}
	
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new IronClawsAbility());
			return added_abilities;
		}
	}
	
	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();

		runManager.CharacterSheet.ShotsPerClip = BASE_CLIP_SIZE;
		
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(ReloadSpeedUpTalent));
		// Dictionary.Add throws on an existing key, so this expects the common pool to have no
		// NapsackTalent entry yet.
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(NapsackTalent), 5);
		
		runManager.CharacterClass.RunData.RareTypes.Remove(typeof(BombardmentTalent));
		
		runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(ProdigyTalent));
		
		runManager.CharacterClass.RunData.AbilityTypes.Remove(typeof(ToxicOverloadAbility));
		
		runManager.SetClanRestriction(new List<string>{nameof(BloodClan)});

		runManager.CharacterSheet.TimeBetweenAttacks = 0.35f;
		// Scales whatever reload time the sheet already holds: a value of 1.5 becomes 1500.
		runManager.CharacterSheet.ReloadTime *= RELOAD_TIME_MULTIPLIER;

		// The spawn entry is looked up in the unlockable list, then removed from both the
		// unlockable and the locked lists.
		EnemySpawn lorge_spawn = levelManager.UnlockableEnemies.FirstOrDefault(e => e.Enemy is Lorge);
		levelManager.UnlockableEnemies.Remove(lorge_spawn);
		levelManager.LockedEnemies.Remove(lorge_spawn);

		EnemySpawn tronk_spawn = levelManager.UnlockableEnemies.FirstOrDefault(e => e.Enemy is Tronk);
		levelManager.UnlockableEnemies.Remove(tronk_spawn);
		levelManager.LockedEnemies.Remove(tronk_spawn);
	}
}

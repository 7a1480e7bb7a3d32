/*
 * Turns a ninja run into a blinded run where each blinded basic attack creates a soulflame, and
 * where ordinary enemies become more likely to turn chromatic elite as nights pass.
 * ApplyLoadoutSettings blinds the character, hooks blinded attacks and crit-chance updates,
 * restricts clans and caches managers. ApplyRunSettings hooks spawns and night completion and
 * rewrites the talent and ability pools. The only state the handlers share is chromaticChance,
 * which OnNightComplete raises and OnEnemyAdded reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameWarChallenge : ChallengeData
{
	/// <summary>
	/// Added to chromaticChance per completed night, so the chance is 0.05 after one night and 0.25
	/// after five.
	/// </summary>
	private const float CHROMATIC_CHANCE_PER_NIGHT = 0.05f;
	
	public override string ClassReference => nameof(NinjaClass);
	public override string IconReference => "HeartOfFlame";
	protected override Talent GenerateChallengeRewardTalent()
	{
		return new EternalEmbersTalent();
	}
	public override int MasteryCompletionRequirement => 5;
	protected override List<string> GetNegativeLines()
	{
		List<string> base_lines = base.GetNegativeLines();
		// Fills the first negative line's placeholder with the per-night chance as a percentage:
		// 0.05 * 100 shows as 5.
		base_lines[0] = string.Format(base_lines[0], CHROMATIC_CHANCE_PER_NIGHT * 100f);
		
		return base_lines;
	}
	
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new ManifestationAbility());
			return added_abilities;
		}
	}
	
	/// <summary>
	/// Starts at zero and only grows, by CHROMATIC_CHANCE_PER_NIGHT per night; nothing here resets
	/// it.
	/// </summary>
	private float chromaticChance;

	private CombatManager combatManager;
	private ResourcesManager resourcesManager;
		
	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();

		runManager.CharacterSheet.IsBlinded = true;
		runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);
		runManager.CharacterSheet.OnCriticalStrikeChanceUpdated.AddListener(OnCriticalStrikeChanceUpdated);
		runManager.SetClanRestriction(new List<string>{nameof(SpiritClan)});

		combatManager = Manager.Get<CombatManager>();
		resourcesManager = Manager.Get<ResourcesManager>();
	}
	private void OnCriticalStrikeChanceUpdated()
	{
		// Copies crit chance into soulflame crit chance on every update, so the two stay equal for
		// the rest of the run.
		runManager.CharacterSheet.SoulflameCritChance = runManager.CharacterSheet.CriticalStrikeChance;
	}
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		
		levelManager.OnEnemyAdded.AddListener(OnEnemyAdded);
		levelManager.OnNightComplete.AddListener(OnNightComplete);
		
		// The rare, epic and legendary lists are replaced outright rather than edited, so any
		// entries the base setup put there are dropped.
		runManager.CharacterClass.RunData.RareTypes = new List<System.Type>
		{
			typeof(BarrageTalent), 
			typeof(ExpungeTalent), 
			typeof(EntropyTalent), 
			typeof(NapsackTalent), 
			typeof(MissionCriticalTalent), 
			typeof(HarmonyTalent),
			typeof(ResonanceTalent),
		};
		
		runManager.CharacterClass.RunData.EpicTypes = new List<System.Type>
		{
			typeof(TheOneRingTalent), typeof(MagicalHatTalent), typeof(DoubleDownTalent),
			typeof(BlindTalent), typeof(CascadeTalent), typeof(CriticalMassTalent), typeof(BalanceTalent),
		};

		runManager.CharacterClass.RunData.LegendaryTypes = new List<System.Type>
		{
			typeof(AncientTabletTalent), typeof(EsteemTalent), typeof(HeartOfFlameTalent)
		};
			
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(RangeUpTalent));
		
		runManager.CharacterClass.RunData.AbilityTypes.Remove(typeof(MoltenShardAbility));
	}
	
	private void OnNightComplete()
	{
		chromaticChance += CHROMATIC_CHANCE_PER_NIGHT;
	}
	private void OnEnemyAdded(Unit unit)
	{
		// Rolls against the accumulated chance: after three nights it is 0.15, so a roll of 0.2
		// returns early and a roll of 0.1 goes on.
		if (Random.value > chromaticChance)
		{
			return;
		}
		
		EnemyUnit enemy = unit as EnemyUnit;
		
		// Enemies that are already elite keep their current trait and are not turned chromatic.
		if (enemy.IsElite)
		{
			return;
		}
		
		enemy.SetToEliteTrait(EliteTraitType.Chromatic);
	}
	
	private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
	{
		// Only the direction is passed on; the position and the two source flags are ignored.
		NinjaClass.CreateSoulflame(direction, false);
	}
}

/*
 * Grants a one-off gold amount on equip. The amount is rolled per game state and scaled by the
 * sheet's multiplier, and in Waves mode only it is also scaled by Luck. Outside Waves the talent
 * costs nothing and shows no suffix.
 */
using UnityEngine;

public class LooseChangeTalent : Talent
{
	private const int MINIMUM_GOLD_TO_GAIN = 10;
	private const int MAXIMUM_GOLD_TO_GAIN = 20;
	private const int ABSOLUTE_MAXIMUM_GAIN = 1000000;

	public override string ReferenceName => "Loose Change";
	int baseGoldToGain;

	public override string Description
	{
		get
		{
			string text = "You gain an additional " + goldToGain.ToString() + " Gold";
			if(runManager.GameMode == GameMode.Waves)
			{
				text += " " + StringUtility.FormatTextToCalculation("Increased by Luck", true, false);
			}
			return text;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), goldToGain);
	}

	protected override bool SuffixActive()
	{
		return runManager.GameMode == GameMode.Waves;
	}

	public override int Cost
	{
		get
		{
			if(runManager.GameMode != GameMode.Waves)
				return 0;
			return base.Cost;
		}
	}
	
	public override TalentRarity Rarity => TalentRarity.Common;

	private int goldToGain
	{
		get
		{
			// The cap is applied before Luck. For example, base 15 times multiplier 2 gives 30,
			// and Luck 0.25 then adds ceil(7.5) = 8, for a total of 38.
			int goldToGain = Mathf.Min(ABSOLUTE_MAXIMUM_GAIN, Mathf.RoundToInt(baseGoldToGain * runManager.CharacterSheet.LooseChangeMultiplier));
			if(runManager.GameMode == GameMode.Waves)
			{
				goldToGain += Mathf.CeilToInt(goldToGain * runManager.CharacterSheet.Luck);
			}
			return goldToGain;
		}
	}

	protected override void InitialiseForGameState(GameState game_state)
	{
		base.InitialiseForGameState(game_state);
		// Integer Random.Range excludes the maximum, so this rolls 10 to 19.
		baseGoldToGain = Random.Range(MINIMUM_GOLD_TO_GAIN, MAXIMUM_GOLD_TO_GAIN);
	}

	public override void Equip()
	{
		runManager.PlayerInstance.Resource.ChangeCurrentResource(goldToGain);
	}

	public override void Unequip()
	{
	}
}

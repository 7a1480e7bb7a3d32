/*
 * Gives a ninja run a larger talent view-distance bonus while shrinking the environment's vision
 * range to a ratio of 0.75 and turning off lane lights. All of this is applied once in
 * ApplyLoadoutSettings.
 */
using System.Collections.Generic;

public class MoreThanEyesChallenge : ChallengeData
{
	private const float ADDITIONAL_VISION_RANGE = 3;
	private const float VISION_RANGE_RATIO = 0.75f;

	public override string ClassReference => nameof(NinjaClass);
	public override string IconReference => "ThirdEye";
	public override string SkinReference => typeof(BlindfoldSkin).ToString();
	public override int MasteryCompletionRequirement => 5;
	protected override List<string> GetPositiveLines()
	{
		List<string> base_lines = base.GetPositiveLines();
		// The shown value is the bonus ratio times 100, so 3 appears as 300.
		base_lines[0] = string.Format(base_lines[0], ADDITIONAL_VISION_RANGE * 100);
		
		return base_lines;
	}
	
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new AdrenalineAbility());
			return added_abilities;
		}
	}

	private EnvironmentManager environmentManager;

	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();
	
		// Adds to any bonus ratio already on the sheet rather than replacing it.
		runManager.CharacterSheet.TalentViewDistanceBonusRatio += ADDITIONAL_VISION_RANGE;

		environmentManager = Manager.Get<EnvironmentManager>();
		environmentManager.SetVisionRange(VISION_RANGE_RATIO);
		environmentManager.SetLaneLightsDisabled();
	}
}

/*
 * Resource that keeps its value across days and shows no bar. It gains trophies each time the run
 * reports a completed quest.
 */
using UnityEngine;
public class Trophies : Resource
{
	protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.NoChange;

    public override bool HideResourceBar => true;

    public override void InitialiseForClass(CharacterSheet character_sheet)
	{
		base.InitialiseForClass(character_sheet);
		// Must run after base setup, which assigns runManager.
		runManager.OnQuestComplete.AddListener(OnQuestComplete);
	}

	private void OnQuestComplete(Quest quest)
	{
		int trophiesToAdd = GetTrophiesToAdd();
		ChangeCurrentResource(trophiesToAdd);
		// Reports the number actually rolled, which can be more than the clamped change if the
		// maximum was reached.
		runManager.OnTrophiesAddedFromQuest.Invoke(trophiesToAdd);
	}

	private int GetTrophiesToAdd()
	{
		// Example: TrophiesPerQuest 1 and Influence 2.3 give 1 + 2 = 3. With Luck 2.5 the bonus
		// chance is 2.5 − 2 = 0.5, so the result is 4 half the time.
		int trophyCount = runManager.CharacterSheet.TrophiesPerQuest;
		int wholeInfluence = Mathf.FloorToInt(runManager.CharacterSheet.Influence);
		trophyCount += wholeInfluence;
		float bonusTrophyChance = runManager.CharacterSheet.Luck - (float)wholeInfluence;
		// A chance of 0 or less never adds the bonus, and 1 or more always does.
		if (Random.value < bonusTrophyChance)
		{
			trophyCount++;
		}
		return trophyCount;
	}
}

using UnityEngine;
public class Trophies : Resource
{
	protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.NoChange;

    public override bool HideResourceBar => true;

    public override void InitialiseForClass(CharacterSheet character_sheet)
	{
		base.InitialiseForClass(character_sheet);
		runManager.OnQuestComplete.AddListener(OnQuestComplete);
	}

	private void OnQuestComplete(Quest quest)
	{
		int trophiesToAdd = GetTrophiesToAdd();
		ChangeCurrentResource(trophiesToAdd);
		runManager.OnTrophiesAddedFromQuest.Invoke(trophiesToAdd);
	}

	private int GetTrophiesToAdd()
	{
		int num = runManager.CharacterSheet.TrophiesPerQuest;
		int num2 = Mathf.FloorToInt(runManager.CharacterSheet.Influence);
		num += num2;
		float num3 = runManager.CharacterSheet.Luck - (float)num2;
		if (Random.value < num3)
		{
			num++;
		}
		return num;
	}
}

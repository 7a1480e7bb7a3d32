/*
 * Sets the sheet's HasHonor flag when equipped. The first honor event clears the flag, so the
 * repeat happens only once, and then the talent procs.
 */
using UnityEngine;

public class HonorTalent : Talent
{
	public override string ReferenceName => "Honor";

	public override string Description => "Your first Clan Reward is granted a second time";

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override void Equip()
	{
		runManager.CharacterSheet.HasHonor = true;
		runManager.OnHonorTriggered.AddListener(OnHonoredTriggered);
	}

	private void OnHonoredTriggered()
	{
		runManager.CharacterSheet.HasHonor = false;
		ProcTalent();
	}
}

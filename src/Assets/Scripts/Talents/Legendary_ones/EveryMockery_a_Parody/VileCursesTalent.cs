/*
 * On each ability use, it has a 25% chance to spawn a Gravestone in a randomly chosen direction.
 * The Decay effect is listed for display so the descriptions can name it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VileCursesTalent : Talent
{
	float PROC_PROBABILITY = 0.25f;

	public override string ReferenceName => "Vile Curses";

	public override string Description => $"Whenever you use an Ability you have a {PROC_PROBABILITY * 100}% chance to spawn a Gravestone in a random lane" + $"\n\nGravestones apply {StatusEffectsToDisplay()[0].Name} when hit";

	public override TalentRarity Rarity => TalentRarity.Rare;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }

    protected override string GetLocalizedDescription()
    {
		// Percentage first (0.25 gives 25), then the name of the first displayed status effect.
		return string.Format(base.GetLocalizedDescription(), PROC_PROBABILITY * 100, StatusEffectsToDisplay()[0].Name);
    }

    override public void Equip()
	{
		runManager.OnAbilityUsed.AddListener(TryProcTalent);
	}

	override public void Unequip()
	{
		runManager.OnAbilityUsed.RemoveListener(TryProcTalent);
	}

	private void TryProcTalent(Ability ability)
	{
		// Random.value lies in 0 to 1, so values below 0.25 proc, about one use in four.
		if (Random.value < PROC_PROBABILITY)
        {
			ProcTalent();
        }
	}

	override public void ProcTalent()
	{
		base.ProcTalent();

		// The integer overload excludes the upper bound, so this picks one of the four direction
		// values 0 to 3.
		SummonerClass.SpawnGravestoneRandomlyInDirection((Direction)Random.Range(0, 4));
	}
}

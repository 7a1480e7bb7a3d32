/*
 * Epic talent that listens to the run's OnPlayerCrit event while equipped. On each crit it has a
 * 25% chance to run ProcTalent, which makes the player unit execute an extra attack in a random
 * direction.
 */
using UnityEngine;

public class CriticalThinkingTalent : Talent
{
	public const float PROC_CHANCE = 0.25f;

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }
    public override string ReferenceName
    {
        get
        {
            return "Critical Thinking";
        }
    }

    public override string Description
    {
        get
        {
            // The 25 shown in both descriptions is a literal kept apart from PROC_CHANCE, so
            // changing the chance means updating the text as well.
            return "Landing a Critical Strike has a " + 25f.ToString() + "% chance to fire an additional shot in a random direction";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format( base.GetLocalizedDescription(), 25f );
    }

    public override void Equip()
    {
        runManager.OnPlayerCrit.AddListener( OnPlayerCrit );
    }

    public override void Unequip()
    {
        runManager.OnPlayerCrit.RemoveListener( OnPlayerCrit );
    }

    private void OnPlayerCrit()
    {
        if ( Random.value > PROC_CHANCE )
        {
            return;
        }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Random.Range with int arguments excludes the upper bound, so the cast receives values 0
        // to 3.
        playerUnit.ExecuteAttack( (Direction)Random.Range( 0, 4 ), true );
    }
}

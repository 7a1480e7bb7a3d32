/*
 * Keeps a list of distinct Quiver talent classes the player owns. The list is filled from
 * purchased talents at mission start and extended whenever a talent is bought. While the attack
 * buff is active, each basic attack fires one extra shot for each listed class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LockAndLoadAbility : AttackBuffAbility
{
    /// <summary>
    /// Records the count added when the buff started, so removal subtracts exactly that even if
    /// more Quiver talents arrive mid-buff.
    /// </summary>
    private int shotsAdded;
    private TalentManager talentManager;
    private List<System.Type> quiverTypes = new List<System.Type>();

    public override string ReferenceName { get => "Lock And Load"; }
    public override string Description => "Your next " + BaseNumberOfAttacksBuffed + " basic attacks fire an additional arrow for every unique Quiver Talent you have learnt (Currently: " + quiverTypes.Count + ")";
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BaseNumberOfAttacksBuffed, quiverTypes.Count);
    }
    public override int BaseCost => 0;
    public override float BaseCooldown => 15;
    public override int BaseNumberOfAttacksBuffed => 3;
    public override int BaseMaxCharges => 2;

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        // The talent manager is fetched on first use and reused on later mission starts.
        if(talentManager == null)
        {
            talentManager = Manager.Get<TalentManager>();
        }

        List<Talent> purchasedTalents = talentManager.PurchasedTalents;

        for(int i = 0; i < purchasedTalents.Count; i++)
		{
            Talent talent = purchasedTalents[i];

            if(TalentIsUniqueQuiverTalent(talent))
			{
                quiverTypes.Add(talent.GetType());
			}
		}

        talentManager.OnTalentPurchased.AddListener(OnTalentPurchased);
    }

    private void OnTalentPurchased(Talent talent)
	{
        if (!TalentIsUniqueQuiverTalent(talent))
        {
            return;
        }

        quiverTypes.Add(talent.GetType());
    }

    private bool TalentIsUniqueQuiverTalent(Talent talent)
	{
        // A talent counts when its ReferenceName contains "Quiver" and its class is not already
        // listed. Two talents of the same class therefore count once.
        if(talent.ReferenceName.Contains("Quiver") == false)
		{
            return false;
		}

        if (quiverTypes.Contains(talent.GetType()))
        {
            return false;
        }

        return true;
	}

    protected override void OnBuffAdded()
    {
        base.OnBuffAdded();

        shotsAdded = quiverTypes.Count;

        // Example: with two Quiver classes and ShotsPerBasicAttack at 1, each attack fires 3 shots
        // until OnBuffRemoved brings it back to 1.
        runManager.CharacterSheet.ShotsPerBasicAttack += shotsAdded;
    }

    protected override void OnBuffRemoved()
    {
        base.OnBuffRemoved();

        runManager.CharacterSheet.ShotsPerBasicAttack -= shotsAdded;

        shotsAdded = 0;
    }
}

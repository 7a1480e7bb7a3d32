/*
 * On every ability use, fires one basic attack down each direction from InputManager and makes
 * each shot an orbital arrow.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MassacreTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Massacre"; }
    }

    public override string Description
    {
        get { return "Fire an Orbital Arrow in each lane whenever you use an ability"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ChainsawChallenge);

    protected override List<GameplayElement> GetGameplayElementsToDisplay() 
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new OrbitalArrowsGameplayElement());
        return gameplay_elements;
    }

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    private void OnAbilityUsed(Ability ability)
    {
        // One shot is fired per returned direction, so the number of shots follows the length of
        // that list.
        List<Direction> all_directions = InputManager.GetAllDirections();

        for (int i = 0; i < all_directions.Count; ++i)
        {
            Direction direction = all_directions[i];
            // This must run before the next line, which reads the attack just fired through
            // MostRecentlyFiredBasicAttack.
            playerUnit.ExecuteAttack(direction, false, true);
            // The cast requires that attack to be a Bullet. The orbital delay is read from the
            // character sheet for each shot.
            OrbitalMovementStyle.ApplyMovementStyleToBullet((Bullet)playerUnit.MostRecentlyFiredBasicAttack, runManager.CharacterSheet.GetOrbitalAttackDelay());
        }
    }
}

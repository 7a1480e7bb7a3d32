/*
 * Common talent that picks odd or even at random when initialised for a game state. On equip it
 * compares the parity of the player's Resource.CurrentValue against that choice, and on a match it
 * schedules ProcTalent through AddTimedEvent(0.25f). ProcTalent then calls GainExperience
 * levelsToGive times, and both descriptions reflect the parity and the level count.
 */
using UnityEngine;

public class ParityTalent : Talent
{
    /// <summary>
    /// This is false until InitialiseForGameState runs, so even is the default requirement.
    /// </summary>
    private bool requirementIsOdd;

    public override string ReferenceName
    {
        get
        {
            return "Parity";
        }
    }

    public override string Description
    {
        get
        {
            string message = "If you have an ";
            if ( requirementIsOdd )
            {
                message += "odd (e.g. 1, 3, 5..)";
            }
            else
            {
                message += "even (e.g. 2, 4, 6..)";
            }
            message += " number of Trophies Level Up";
            // With one level the count is left out; with 3 the text ends "Level Up 3 times".
            if ( levelsToGive > 1 )
            {
                message += " " + levelsToGive.ToString() + " times";
            }

            return message;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string template = base.GetLocalizedDescription();
        // The base template serves the odd case, while the even case uses its own key; both take
        // levelsToGive as argument 0.
        if ( !requirementIsOdd )
        {
            template = Manager.Get<LocalizationManager>().GetLocalizedValue( "Talent-Parity-DescriptionEven" );
        }

        return string.Format( template, levelsToGive );
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Common;
        }
    }

    private int levelsToGive
    {
        get
        {
            // Re-read on every call; for example, 2 from AdditionalPeerReviewLevelUps gives 3
            // levels.
            return 1 + runManager.CharacterSheet.AdditionalPeerReviewLevelUps;
        }
    }

    protected override void InitialiseForGameState( GameState game_state )
    {
        base.InitialiseForGameState( game_state );

        requirementIsOdd = Random.value > 0.5f;
    }

    public override void Equip()
    {
        int moduloRequirement = requirementIsOdd ? 1 : 0;

        // With an odd requirement and a value of 7, 7 % 2 == 1 matches; with an even requirement,
        // 7 does not match.
        if ( runManager.PlayerInstance.Resource.CurrentValue % 2 == moduloRequirement )
        {
            qn.AddTimedEvent( 0.25f ).OnTimedEventEnded.AddListener( timed_event =>
            {
                ProcTalent();
            } );
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        for ( int i = 0; i < levelsToGive; i++ )
        {
            runManager.GainExperience( runManager.ExperienceForNextLevelUp );
        }
    }
}

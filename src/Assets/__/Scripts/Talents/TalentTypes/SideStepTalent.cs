/*
 * Variant of ReputationUpTalent that, when initialised, looks up to 20 positions right and left
 * for existing talents. If any are found, it becomes a Side Step that buys the nearest unpurchased
 * talent in one randomly chosen direction. With no neighbours, stepDirection stays None and the
 * overrides fall back to Reputation Up behaviour. Equip may defer the purchase until the talent
 * panel's focus tween completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SideStepTalent : ReputationUpTalent
{
    // sometimes, this is a special version of Reputation Up that doesn't affect stats, grants a Talent to the left or right.  
    private Direction stepDirection = Direction.None;

    /// <summary>
    /// Set in Equip and read by ActivateTalent, which may run later from the tween completion
    /// event.
    /// </summary>
    private TalentPanel talentPanel;

    public override string ReferenceName
    {
        get
        {
            if ( stepDirection == Direction.None )
            {
                return base.ReferenceName;
            }
            else
            {
                // East gives the " (R)" suffix; West, the only other direction ever chosen, gives
                // " (L)".
                return "Side Step" + ( stepDirection == Direction.East ? " (R)" : " (L)" );
            }
        }
    }

    public override string DisplayName
    {
        get
        {
            // Only the left variant has its own localized name key; East and None both use the
            // base DisplayName.
            if ( stepDirection == Direction.West )
            {
                return Manager.Get<LocalizationManager>().GetLocalizedValue( "Talent-SideStep-NameLeft" );
            }
            else
            {
                return base.DisplayName;
            }
        }
    }

    public override string Description
    {
        get
        {
            if ( stepDirection == Direction.None )
            {
                return base.Description;
            }
            else
            {
                return "Learn the next unlearned Talent to the " + ( stepDirection == Direction.East ? "Right" : "Left" ) + " of this";
            }
        }
    }

    protected override string GetLocalizedDescription()
    {
        if ( stepDirection == Direction.None )
        {
            // Formats the Reputation Up template with the literal 10 instead of deferring to the
            // base.
            return string.Format( Manager.Get<LocalizationManager>().GetLocalizedValue( "Talent-ReputationUp-Description" ), 10f );
        }
        else if ( stepDirection == Direction.West )
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue( "Talent-SideStep-DescriptionLeft" );
        }
        else
        {
            return base.GetLocalizedDescription();
        }
    }

    public override Sprite DisplayIcon
    {
        get
        {
            if ( stepDirection == Direction.None )
            {
                return resourcesManager.GetTalentIcon( "ReputationUp" );
            }
            else
            {
                return base.DisplayIcon;
            }
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Common;
        }
    }

    protected override void InitialiseForGameState( GameState game_state )
    {
        base.InitialiseForGameState( game_state );

        // try and find a neighbouring Talent
        List<Direction> possibleDirections = new List<Direction>();
        // Each existing talent found adds one entry, so the random pick is weighted by count: 3
        // talents to the right and 1 to the left give East a 3 in 4 chance.
        for ( int i = 0; i < 20; i++ )
        {
            Vector2 offset = TalentStructure.CardinalRightOffset;
            Vector2 storeKey = Position + ( i + 1 ) * offset;
            if ( talentManager.TalentsByPosition.ContainsKey( storeKey ) )
            {
                possibleDirections.Add( Direction.East );
            }
        }
        for ( int i = 0; i < 20; i++ )
        {
            Vector2 offset = TalentStructure.CardinalLeftOffset;
            Vector2 storeKey = Position + ( i + 1 ) * offset;
            if ( talentManager.TalentsByPosition.ContainsKey( storeKey ) )
            {
                possibleDirections.Add( Direction.West );
            }
        }

        if ( possibleDirections.Count == 0 )
        {
            // we can't find a Talent nearby, so keep the default, normal behaviour
            return;
        }

        // pick a direction at random  
        stepDirection = possibleDirections[Random.Range( 0, possibleDirections.Count )];
    }

    public override void Equip() // get a talent to the left or right
    {
        if ( stepDirection == Direction.None )
        {
            base.Equip();

            return;
        }

        talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();

        // While a focus tween is running, the purchase waits for OnFocusTweenComplete; otherwise
        // it runs at once.
        if ( talentPanel.FocusTween != null )
        {
            talentPanel.OnFocusTweenComplete.AddListener( ActivateTalent );
        }
        else
        {
            ActivateTalent();
        }
    }

    private void ActivateTalent()
    {
        // Unsubscribes on entry so that a deferred call fires only once.
        talentPanel.OnFocusTweenComplete.RemoveListener( ActivateTalent );

        for ( int i = 0; i < 20; i++ )
        {
            Vector2 offset = ( ( stepDirection == Direction.East ) ? TalentStructure.CardinalRightOffset : TalentStructure.CardinalLeftOffset );
            // Scans outward from the nearest slot over the same 20 steps used when the direction
            // was chosen.
            Vector2 storeKey = Position + ( i + 1 ) * offset;
            if ( talentManager.TalentsByPosition.ContainsKey( storeKey ) )
            {
                Talent talent = talentManager.TalentsByPosition[storeKey];

                // Every existing talent passed over is focused, purchased ones included, before
                // the purchased check.
                talent.TryFocus( -1, true, true, false );

                if ( !talent.Purchased )
                {
                    // The purchase runs 0.35 seconds later in the timed event callback. The loop
                    // returns at the first unpurchased talent, so at most one talent is bought,
                    // and none is bought if all are already purchased.
                    qn.AddTimedEvent( 0.35f ).OnTimedEventEnded.AddListener( TimedEvent =>
                    {
                        talentManager.PurchaseTalent( talent );

                        // Offsets the bought talent's Cost in TalentPointsSpent; for example, a
                        // Cost of 2 lowers it by 2 after the purchase.
                        runManager.TalentPointsSpent -= talent.Cost;
                    } );

                    return;
                }
            }
        }
    }
}

/*
 * Base for abilities that kill every active Helper, raise OnHelperPurged for each one, then apply
 * a buff sized by how many died and remove it after BuffDuration seconds. Subclasses extend
 * AddBuff and RemoveBuff and call the base versions, which show and hide the buff sprite keyed by
 * ID.
 */
using UnityEngine;

public abstract class ContractAbility : Ability
{
	public virtual float BuffDuration { get { return 8; } }
	
	protected virtual Color buffLightColor { get { return (Color.red + Color.yellow)/2; } }

	protected virtual void AddBuff (int helper_count)
    {
    	playerUnit.ActivateBuffSprite (buffLightColor, ID);
    }

    protected virtual void RemoveBuff()
    {
    	playerUnit.DeactivateBuffSprite (ID);
    }

    protected override void Cast ()
    {
    	// The loop runs over a copy, and the count is taken first, so any change Die makes to
    	// ActiveHelpers cannot disturb the loop or the buff size.
    	Helper[] activeHelpers = combatManager.ActiveHelpers.ToArray ();
    	int helperCount = activeHelpers.Length;

    	for (int i = 0; i < activeHelpers.Length; i++)
        {
            Helper helper = activeHelpers[i];

            helper.Die ();
            combatManager.OnHelperPurged.Invoke (helper);
        }

        AddBuff (helperCount);
        gameEventsManager.AddTimedEvent (BuffDuration).OnTimedEventEnded.AddListener ((timed_event) => { RemoveBuff (); });
    }
}

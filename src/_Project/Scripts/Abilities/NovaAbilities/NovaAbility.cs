/*
 * Base for expanding area abilities: Cast asks CreateNova for a Nova component and, if one comes
 * back, fires it from the player's position with the subclass's radius, expansion time and damage.
 * CreateNova returns null when the combat manager reports the attack or nova limit is reached.
 */
using UnityEngine;

public abstract class NovaAbility : Ability
{
  #region abstract
  protected abstract GameObject GetNovaInstance();
  #endregion

  /// <summary>
  /// These defaults of 10 units and 1.5 seconds apply to any subclass that does not override them.
  /// </summary>
  protected virtual float Radius => 10f;
  protected virtual float ExpansionTime => 1.5f;

  protected override void Cast()
  {
    Nova nova = CreateNova();

    if(nova == null)
    {
      return;
    }
        
    nova.Fire(playerUnit.transform.position, Radius, ExpansionTime, Damage);
  }

  protected virtual Nova CreateNova()
  {
    if (!CombatManager.CanAddMoreAttacksThisFrame)
    {
      return null;
    }

    if (!combatManager.CanAddMoreNovas())
    {
      return null;
    }

    // Get Instance
    GameObject instance = GetNovaInstance();
        
    // Set Position
    instance.transform.position = playerUnit.transform.position;

    // Add Nova to the instance
    Nova nova = instance.gameObject.AddComponent<Nova>();

    // Assign source
    nova.SourceAbility = this;
        
    return nova;
  }
}

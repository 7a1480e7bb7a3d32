/*
 * Defines a nova with a cast time that deals 3 base damage in a 4 unit radius, expanding over half
 * a second, and applies Frostbite to every enemy it damages. CreateNova extends the base version
 * by subscribing a handler to the nova's damage event, and that handler gives each damaged enemy
 * its own new Frostbite instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FrostNovaAbility : NovaAbility
{
  const string PARTICLE_SYSTEM_REFERENCE = "FrostNovaParticles";
  public const float SLOW_RATIO = 0.25f;

  public override bool HasCastTime => true;
  public override string ReferenceName => "Frost Nova";
  public override string Description => "Create a blizzard around you, dealing " + Damage + " damage and applying " + StatusEffectsToDisplay()[0].Name + " to all enemies in a small area";

  protected override string GetLocalizedDescription()
  {
     return string.Format(base.GetLocalizedDescription(), Damage, StatusEffectsToDisplay()[0].Name);
  }

  public override int BaseCost => 10;
  public override float BaseCooldown => 30;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> returnValue = new List<StatusEffect>();
        returnValue.Add(new FrostbiteStatusEffect());

        return returnValue;
    }

    public override int BaseDamage => 3;
  protected override float Radius => 4f;
  protected override float ExpansionTime => 0.5f;

  protected override GameObject GetNovaInstance()
  {
    return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
  }

  protected override Nova CreateNova()
  {
    Nova nova = base.CreateNova();

    // A null from the base means the per-frame attack limit or the nova limit was reached, so no
    // listener is attached and Cast fires nothing.
    if (nova == null)
    {
      return null;
    }

    nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
    return nova;
  }

  private void OnUnitHitByFrostNova(Attack attack, Unit unit)
  {
    if (unit is EnemyUnit enemyUnit)
    {
      enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
    }
    else
    {
      Debug.LogError("Trying to slow a non-enemy?");
    }
  }
}

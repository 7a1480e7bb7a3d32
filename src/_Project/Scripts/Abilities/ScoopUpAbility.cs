/*
 * Kills every living enemy carrying a Shrink status while the experience bonus ratio is
 * temporarily doubled, then restores it. For example, a ratio of 0.2 becomes 0.4 during the kill
 * loop and returns to 0.2 afterwards, so only these deaths see the doubled value.
 */
using UnityEngine;

public class ScoopUpAbility : Ability
{
  public override string ReferenceName => "Scoop Up";
  public override string Description => "Instantly kill all Shrunk enemies, causing them to drop double their normal experience";
  public override int BaseCost => 0;
  public override float BaseCooldown => 30;
  public override int BaseMaxCharges => 1;

  protected override void Cast()
  {
    float amountToAdd = runManager.CharacterSheet.BaseExperienceBonusRatio;

    runManager.CharacterSheet.BaseExperienceBonusRatio += amountToAdd;

    for (int e = 0; e < levelManager.LivingEnemyUnits.Count; e++)
    {
      EnemyUnit enemy = levelManager.LivingEnemyUnits[e];

      if (enemy.GetStatusEffect<ShrinkStatusEffect>() != null)
      {
        enemy.Die(false);
      }
    }

    runManager.CharacterSheet.BaseExperienceBonusRatio -= amountToAdd;
  }
} 

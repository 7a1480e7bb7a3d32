/*
 * Rare talent that, while equipped, deals extra damage to an enemy each time an attack carrying
 * the displayed gameplay element's attack tag hits it. The bonus is half the character's Attack
 * Damage, rounded up, and is read fresh on every hit and whenever the text is built.
 */
using UnityEngine;

public class BarbedWireTalent : Talent
{
    private const float ATTACK_DAMAGE_SCALING = 0.5f;

    public override string ReferenceName
    {
        get
        {
            return "Barbed Wire";
        }
    }
    public override string Description
    {
        get
        {
            return "Whenever an enemy hits an " + GameplayElementsToDisplay()[0].Name + " they take " + damage + " " + StringUtility.FormatTextToCalculation(ATTACK_DAMAGE_SCALING + "x Attack Damage") + " Damage";
        }
    }
    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }
    private int damage
    {
        get
        {
            // Example: an Attack Damage of 7 gives 3.5, which rounds up to 4.
            return Mathf.CeilToInt(runManager.CharacterSheet.AttackDamage * ATTACK_DAMAGE_SCALING);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, damage, ATTACK_DAMAGE_SCALING);
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new System.Collections.Generic.List<GameplayElement>(){ new InventionGameplayElement() };
    }

    public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        // Only attacks tagged with the first displayed gameplay element's AttackTag qualify; all
        // others pass through untouched.
        if(!attack.Tags.Contains(GameplayElementsToDisplay()[0].AttackTag))
        {
            return;
        }

        EnemyUnit enemy = unit as EnemyUnit;
        if(enemy == null)
        {
            return;
        }

        // The proc runs first, then the damage goes to the enemy that was hit; units that are not
        // EnemyUnit were already skipped.
        ProcTalent();
        enemy.TryTakeDamage(damage);
    }
}

/*
 * Builds the homing missile tooltip, where Damage is half the attack damage rounded up. When the
 * character sheet says missiles apply burning, the description uses a status-effect variant that
 * names Burning. Otherwise it uses the base text with damage and 0.5.
 */
using UnityEngine;

public class HomingMissileGameplayElement : GameplayElement
{
    private static BurningStatusEffect burningStatusEffect = new();

    public const string ATTACK_TAG = "Homing Missile";

    private const float ATTACK_DAMAGE_SCALING = 0.5f;
    private const int NORMAL_ATTACK_DAMAGE = 5;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription
    {
        get
        {
            // The burning key takes a third argument, the shared Burning instance's name; the base
            // key takes only two.
            if (runManager != null && runManager.CharacterSheet.MissilesApplyBurning)
            {
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-HomingMissile-TalentObjectDescriptionStatusEffect"), 
                    Damage, ATTACK_DAMAGE_SCALING, burningStatusEffect.Name);
            }

            return string.Format(base.TalentObjectDescription, Damage, ATTACK_DAMAGE_SCALING);
        }
    }

    public override string AttackTag => ATTACK_TAG;

    public int Damage
    {
        get
        {
            // Rounded up: attack damage 7 gives 3.5, shown as 4. With no run manager, the fallback
            // 5 gives 2.5, shown as 3.
            if (runManager != null)
            {
                return Mathf.CeilToInt(runManager.CharacterSheet.AttackDamage * ATTACK_DAMAGE_SCALING);
            }
            return Mathf.CeilToInt(NORMAL_ATTACK_DAMAGE * ATTACK_DAMAGE_SCALING);
        }
    }
}

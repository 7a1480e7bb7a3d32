/*
 * Ultimate ability that creates a group of chromatic soulflames in the cast direction. The count
 * is 1 plus the sheet's BonusSoulflames. The displayed damage is OrbitalDamage times
 * CHROMATIC_DAMAGE_MULTIPLIER, with 20 shown when there is no run manager. Adding the ability sets
 * the character's maximum ability count to 5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class JarOfSoulsAbility : DirectionalAbility
{
    /// <summary>
    /// Chromatic soulflames are listed at ten times the regular soulflame damage. The constant is
    /// public, so other code can read it.
    /// </summary>
    public const int CHROMATIC_DAMAGE_MULTIPLIER = 10;
    private const int BASE_SOULFLAMES_TO_ADD = 1;

    public override string ReferenceName
    {
        get
        {
            return "Jar of Souls";
        }
    }

    public override string Description
    {
        get
        {
            int soulflames = this.soulflamesToAdd;
            string ret = "Create ";
            // Singular or plural wording: a count of 1 reads "a Chromatic <Name>", and a count of
            // 3 reads "3 Chromatic <PluralName>".
            if (soulflames == 1)
            {
                ret += "a";
            }
            else
            {
                ret += soulflames;
            }
            ret += " Chromatic ";
            if (soulflames == 1)
            {
                ret += this.GameplayElementsToDisplay()[0].Name;
            }
            else
            {
                ret += this.GameplayElementsToDisplay()[0].PluralName;
            }
            ret += " that lasts until the end of the Night and deals ";
            if (this.runManager == null)
            {
                ret += 20;
            }
            else
            {
                // For example, an OrbitalDamage of 3 is shown as 30 damage.
                ret += this.runManager.CharacterSheet.OrbitalDamage * CHROMATIC_DAMAGE_MULTIPLIER;
            }
            ret += " damage " + StringUtility.FormatTextToCalculation(CHROMATIC_DAMAGE_MULTIPLIER + "x Soulflame Damage");
            return ret;
        }
    }

    protected override string GetLocalizedDescription()
    {
        int damage = 0;
        if (this.runManager == null)
        {
            // Arbitrary value, shown in documentation inspector
            damage = 20;
        }
        else
        {
            damage = this.runManager.CharacterSheet.OrbitalDamage * CHROMATIC_DAMAGE_MULTIPLIER;
        }

        // Arguments are name {0}, damage {1} and multiplier {2}. Unlike Description, this always
        // uses the singular name.
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, damage, CHROMATIC_DAMAGE_MULTIPLIER);
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            return 15f;
        }
    }

    public override bool HasMomentum
    {
        get
        {
            return true;
        }
    }

    public override bool IsUltimateAbility
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Both descriptions read element 0 of this list for the soulflame names.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        var ret = new List<GameplayElement>();
        ret.Add(new SoulflameGameplayElement());
        return ret;
    }

    int soulflamesToAdd
    {
        get
        {
            int ret = BASE_SOULFLAMES_TO_ADD;
            
            // Can be null in documentation snapshot maker
            if (this.runManager == null)
            {
                return ret;
            }
            // For example, a BonusSoulflames of 2 gives 3 soulflames per cast.
            ret += this.runManager.CharacterSheet.BonusSoulflames;

            return ret;
        }
    }

    public override void Add()
    {
        base.Add();
        // Assigns 5 outright instead of adding to the current value.
        this.runManager.CharacterSheet.MaximumAbilityCount = 5;
    }

    protected override void OnUsed(Direction direction)
    {
        // The count is read again at cast time, so bonuses gained since the description was built
        // still apply.
        NinjaClass.CreateSoulflameGroup(this.soulflamesToAdd, direction: direction, true);
    }
}

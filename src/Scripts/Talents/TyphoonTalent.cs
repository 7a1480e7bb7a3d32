/*
 * Adds an extra orbital arrow to the first basic attacks of each night and sets the character
 * sheet's typhoon flag. Equip creates an attack buff lasting ATTACKS_TO_BUFF attacks and
 * subscribes to phase changes. Each night start calls ProcTalent, which adds a buff charge and one
 * extra shot per basic attack. The last bullet of each buffed group gets orbital movement, and
 * near the end of the buff the extra shot is taken back. shotsAdded counts the shots this talent
 * still has to take back.
 */
using System.Collections.Generic;
using UnityEngine;

public class TyphoonTalent : Talent
{
    #region Constants

    public const int ATTACKS_TO_BUFF = 5;

    public static Color BUFF_LIGHT_COLOR = Color.red;

    #endregion

    #region Private Fields

    private AttackBuff attackBuff;
    private bool removeAfterNextAttack;
    private int shotsAdded;
    #endregion

    #region Display Fields
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Typhoon";
        }
    }
    public override string Description
    {
        get
        {
            return "Your first " + ATTACKS_TO_BUFF + " shots each day fire an additional Orbital Arrow. Additionally, your Orbital Arrows are guarenteed to critically strike.";
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();
        toReturn.Add(new OrbitalArrowsGameplayElement());
        return toReturn;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACKS_TO_BUFF);
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        attackBuff = new AttackBuff(ATTACKS_TO_BUFF, BUFF_LIGHT_COLOR, playerUnit, ReferenceName, true, true, true);
        attackBuff.OnBuffedAttackMade.AddListener(OnBuffedAttackMade);

        runManager.CharacterSheet.HasTyphoon = true;
    }

    public override void Unequip()
    {
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);

        runManager.CharacterSheet.HasTyphoon = false;
    }

    #endregion

    #region Private Methods

    private void OnLevelPhaseEntered(LevelPhase levelPhase)
    {
        // Only entering NightInProgress starts the buff; other phase changes leave it alone.
        if (levelPhase != LevelPhase.NightInProgress)
            return;

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        attackBuff.AddBuff();
        runManager.CharacterSheet.ShotsPerBasicAttack++;
        shotsAdded++;
    }

    private void OnBuffedAttackMade(Bullet bullet)
    {
        // Only the highest group index is the added shot: with shots raised from 1 to 2, the
        // bullet at index 1 becomes orbital.
        if (bullet.GroupIndex != runManager.CharacterSheet.ShotsPerBasicAttack - 1)
            return;

        OrbitalMovementStyle.ApplyMovementStyleToBullet(bullet, runManager.CharacterSheet.GetOrbitalAttackDelay(), null);

        // The shot is taken back once one or fewer buffed attacks remain. The shotsAdded check
        // means only shots this talent added are ever removed.
        if(attackBuff.AttackRemainingBeforeBuffRemoval <= 1 && shotsAdded > 0)
        {
            runManager.CharacterSheet.ShotsPerBasicAttack--;
            shotsAdded--;
        }
    }
    #endregion
}

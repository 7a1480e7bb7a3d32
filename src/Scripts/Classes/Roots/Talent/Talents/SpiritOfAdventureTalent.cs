/*
 * On each quest completion, creates a group of Soulflames and resets every Ability Cooldown. The
 * group size is four plus the character sheet's bonus Soulflames. Its direction follows the
 * player's input, read from the input manager stored at equip.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpiritOfAdventureTalent : QuestCompletionTalent
{
    private const int BASE_SOULFLAMES_TO_ADD = 4;
    private InputManager inputManager;

    public override string ReferenceName
    {
        get
        {
            return "Spirit of Adventure";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you complete a Quest you create " + this.soulflamesToAdd.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName + " and your Ability Cooldowns are reset";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementList = new List<GameplayElement>();
        gameplayElementList.Add(new SoulflameGameplayElement());
        return gameplayElementList;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.soulflamesToAdd, this.GameplayElementsToDisplay()[0].PluralName);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override bool RequiresClassLevelUnlock
    {
        get
        {
            return true;
        }
    }

    private int soulflamesToAdd
    {
        get
        {
            // Without a run only the base of 4 shows; with 1 bonus Soulflame during a run the
            // group is 5.
            int count = BASE_SOULFLAMES_TO_ADD;
            if (this.runManager == null)
                return count;
            return count + this.runManager.CharacterSheet.BonusSoulflames;
        }
    }

    public override void Equip()
    {
        base.Equip();
        this.inputManager = Manager.Get<InputManager>();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // An override direction set to anything other than None takes priority over the current
        // input direction.
        Direction inputDirection = this.inputManager.OverrideDirection != Direction.None ? this.inputManager.OverrideDirection : this.inputManager.CurrentInputDirection;

        NinjaClass.CreateSoulflameGroup(this.soulflamesToAdd, inputDirection, false);
        // Runs after the Soulflames are created and covers each Ability in the list; an empty list
        // leaves nothing to reset.
        for (int index = 0; index < this.runManager.CharacterSheet.AbilityList.Count; ++index)
            this.runManager.CharacterSheet.AbilityList[index].ResetCooldown();
    }
}

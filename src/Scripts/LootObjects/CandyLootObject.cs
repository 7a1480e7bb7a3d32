/*
 * Base for candy pickups. The subclass's buff is applied only when the candy is picked up during
 * NightInProgress or WaitingForEnd. It lasts until OnNightComplete, which calls RemoveBuff and
 * then destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CandyLootObject : LootObject
{
    protected abstract void AddBuff();

    protected abstract void RemoveBuff();

    List<LevelPhase> validLevelPhasesForBuff;

    protected CandyLootObject() : base()
    {
        validLevelPhasesForBuff = new List<LevelPhase>
        {
            LevelPhase.NightInProgress,
            LevelPhase.WaitingForEnd
        };
    }

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();

        if (validLevelPhasesForBuff.Contains(levelManager.CurrentLevelPhase))
        {
            AddBuff();
            levelManager.OnNightComplete.AddListener(OnDayComplete);
        }
    }

    /// <summary>
    /// In the buff phases the object is deactivated rather than destroyed, so it stays alive to
    /// receive OnNightComplete and undo its buff. In other phases it is destroyed at once.
    /// </summary>
    protected override void Remove()
    {
        if (validLevelPhasesForBuff.Contains(levelManager.CurrentLevelPhase))
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDayComplete()
    {
        // Unsubscribing stops a later night's completion from calling this again.
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
        RemoveBuff();
        Destroy(gameObject);
    }
}

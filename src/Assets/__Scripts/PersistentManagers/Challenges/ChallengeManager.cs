/*
 * Holds one instance of every visible challenge type and tracks which challenge, if any, the
 * current run uses. Awake discovers ChallengeData subclasses by reflection, and the queries filter
 * that list by class reference. SetCurrentChallenge builds a fresh instance from a type name and
 * records its game mode in the save. ChallengeIsInProgress is what the achievement manager checks
 * to suppress tracking during challenges.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class ChallengeManager : PersistentManager
{
    public List<ChallengeData> AllChallengeData = new List<ChallengeData>();
    public ChallengeData CurrentChallenge;

    public bool ChallengeIsInProgress { get { return CurrentChallenge != null; } }

    protected override void Awake()
    {
        base.Awake();

        // Each non-abstract subclass is created through its parameterless constructor; hidden ones
        // are dropped, so no query below returns them.
        List<Type> challenge_data_types = TypeUtility.GetNonAbstractInheritedTypesOfType<ChallengeData>();

        for (int i = 0; i < challenge_data_types.Count; i++)
        {
            ChallengeData newChallenge = (ChallengeData)Activator.CreateInstance(challenge_data_types[i]);
            if (!newChallenge.IsHidden)
                AllChallengeData.Add(newChallenge);
        }
    }

    public int GetUnlockedChallengeCount()
    {
        int count = 0;
        for(int i = 0; i < AllChallengeData.Count; i++)
        {
            // With the cheat flag set, every listed challenge counts as unlocked.
            if (AllChallengeData[i].Unlocked || CheatsManager.IgnoreChallengeUnlocks)
                count++;
        }

        return count;
    }

    public int GetUnlockedChallengesForClassCount(PlayerClass player_class)
    {
        int count = 0;
        List<ChallengeData> challenges_for_class = GetChallengeDataForClass(player_class);
        for (int i = 0; i < challenges_for_class.Count; i++)
        {
            if (challenges_for_class[i].Unlocked || CheatsManager.IgnoreChallengeUnlocks)
                count++;
        }

        return count;
    }

    public List<ChallengeData> GetChallengeDataForClass(PlayerClass player_class)
    {
        // Matches on the runtime type name of the class object, so a subclass of a player class
        // gets its own list.
        string player_class_reference = player_class.GetType().ToString();
        return GetChallengeDataForClassReference(player_class_reference);
    }

    public List<ChallengeData> GetChallengeDataForClassReference(string class_reference)
    {
        // Sorted by mastery requirement in ascending order; an unknown reference yields an empty
        // list.
        return AllChallengeData.Where(c => c.ClassReference == class_reference).OrderBy(c => c.MasteryCompletionRequirement).ToList();
    }

    public ChallengeData GetChallengeData(string challenge_reference)
    {
        return AllChallengeData.FirstOrDefault(c => c.ChallengeReference == challenge_reference);
    }

    public void SetCurrentChallenge(string challenge_reference)
    {
        Type challenge_type = Type.GetType(challenge_reference);
        if(!TypeUtility.TargetTypeInheritsFromType(challenge_type, typeof(ChallengeData)))
        {
            Debug.LogError("Challenge reference isn't of type challenge data: " + challenge_reference);
            return;
        }

        // Creates a new instance rather than reusing the one in AllChallengeData.
        SetCurrentChallenge((ChallengeData)Activator.CreateInstance(challenge_type));
    }

    public void SetCurrentChallenge(ChallengeData current_challenge)
    {
        CurrentChallenge = current_challenge;
        // Expects a non-null challenge, since its game mode is read right away.
        SaveManager.SetPreviouslySelectedGameMode(CurrentChallenge.GameMode);
    }

    public void CompleteAllChallenges()
    {
        for(int i = 0; i < AllChallengeData.Count; i++)
        {
            SaveManager.SetChallengeCompleted(AllChallengeData[i]);
        }
    }
}

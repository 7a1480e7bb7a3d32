using System;
using UnityEngine;

/// <summary>
/// Every persistent manager is a component on one shared GameObject named PersistentManager, which
/// survives scene loads. Get adds a component only when none of that type exists, so there is at
/// most one of each type.
/// </summary>
public class PersistentManager : TimedUpdateBehaviour
{
    private static GameObject singleton;

    public static T Get<T>() where T : PersistentManager
    {
        return (T)Get(typeof(T));
    }

    public static PersistentManager Get(Type manager_type)
    {
        // Try to assign the singleton if it's not already set
        if (singleton == null)
        {
            // Reuses an object with this name if the scene already has one, and creates one only
            // when none is found.
            singleton = GameObject.Find("PersistentManager");
            if (singleton == null)
            {
                singleton = new GameObject();
                singleton.name = "PersistentManager";
            }
            DontDestroyOnLoad(singleton);
        }

        // Check if the singleton already has the desired component
        PersistentManager existing_manager = singleton?.GetComponent(manager_type) as PersistentManager;

        if (existing_manager != null)
        {
            return existing_manager;
        }

        // If the component doesn't exist, add it to the singleton GameObject
        return singleton.AddComponent(manager_type) as PersistentManager;
    }
}

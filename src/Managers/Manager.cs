/*
 * Finds managers as components on one scene object named "GameManager". That object is found by
 * name on the first lookup and cached in a static field. PersistentManager types are forwarded to
 * PersistentManager.Get, and Get returns null when the object or component is absent. Awake
 * destroys any GameManager object other than the cached one. The first surviving Awake creates the
 * listed persistent managers once, because the static flag is never reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class Manager : TimedUpdateBehaviour
{
    // To avoid more than one GameManager object
    private static GameObject owner;

    private const string GAME_MANAGER_OBJECT_NAME = "GameManager";

    private static bool PersistantManagersPreInitialised = false;
    public static List<System.Type> PersistentManagersToPreInitialise = new List<System.Type>()
    {
        typeof(AudioManager),
        typeof(GameFlowManager),
    };

    protected override void Awake()
    {
        base.Awake();

        // owner is set only by Get, so duplicates are caught only after some lookup has cached the
        // first GameManager.
        if (owner != null && gameObject != owner)
        {
            Destroy(gameObject);
        }
        else if (!PersistantManagersPreInitialised)
        {
            for (int i = 0; i < PersistentManagersToPreInitialise.Count; i++)
            {
                Get(PersistentManagersToPreInitialise[i]);
            }

            PersistantManagersPreInitialised = true;
        }

    }

    public static TimedUpdateBehaviour Get(System.Type manager_type)
    {
        if(TypeUtility.TargetTypeInheritsFromType(manager_type, typeof(PersistentManager)))
        {
            return PersistentManager.Get(manager_type);
        }

        if (owner == null)
        {
            owner = GameObject.Find(GAME_MANAGER_OBJECT_NAME);
        }

        // The cast assumes any component found for this type is a Manager.
        Manager m = (Manager)owner?.GetComponent(manager_type);

        if(m != null)
        {
            return m;
        }
        else
        {
            return null;
        }
    }

    public static T Get<T>() where T : TimedUpdateBehaviour
    {
        return (T)Get(typeof(T)); 
    }
}

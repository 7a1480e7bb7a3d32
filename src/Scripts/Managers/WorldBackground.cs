/*
 * Follows WorldManager's world selection from Awake to OnDestroy. Each selection shows this object
 * only if the world's Reference equals WorldRequirementReference, and if it does, passes it to the
 * EnvironmentManager.
 */
using UnityEngine;

/// <summary>
/// The scenery of one world: shown, and handed to the EnvironmentManager, while that world is selected
/// </summary>
public class WorldBackground : MonoBehaviour
{
    public string WorldRequirementReference;
    public TimeOfDayController DayTimeOfDayController;
    public TimeOfDayController NightTimeOfDayController;
    public TimeOfDayController UniversalTimeOfDayController;

    private void Awake()
    {
        WorldManager world_manager = Manager.Get<WorldManager>();
        world_manager.OnWorldSelected.AddListener(OnWorldSelected);
        if (world_manager.CurrentWorld != null)
        {
            // A world chosen before this object woke would otherwise not be applied until the next
            // selection.
            OnWorldSelected(world_manager.CurrentWorld);
        }
    }

    private void OnDestroy()
    {
        Manager.Get<WorldManager>().OnWorldSelected.RemoveListener(OnWorldSelected);
    }

    private void OnWorldSelected(World world)
    {
        bool selected = world.Reference == WorldRequirementReference;
        // The listener stays registered while the object is inactive, so selecting this world
        // again reactivates it.
        gameObject.SetActive(selected);

        EnvironmentManager environment_manager = Manager.Get<EnvironmentManager>();
        if (selected && environment_manager != null)
        {
            environment_manager.SetCurrentWorldBackground(this);
        }
    }
}

/*
 * Builds the set of worlds by instantiating every non-abstract World subclass. It then tracks
 * which world is current, saving each choice and announcing it through OnWorldSelected. The first
 * selection waits until DLCManager reports it is initialised, and only unlocked worlds can be
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class WorldManager : PersistentManager
{
    public const string DEFAULT_WORLD_REFERENCE = "DemonicConveyorBelt";
    public UnityEvent<World> OnWorldSelected = new UnityEvent<World>();

    public bool Initialised;

    public Dictionary<string, World> WorldsByReference = new Dictionary<string, World>();
    public List<World> AllWorlds = new List<World>();

    public World CurrentWorld;

    private DLCManager dlcManager;
    /// <summary>
    /// RandomizeIfNecessary is throttled with this value. For example, after it runs at frame 5000,
    /// a call at frame 5600 returns early (600 &lt; 1000), while a call at frame 6000 runs again.
    /// </summary>
    private const int MIN_FRAMES_BETWEEN_RANDOMIZAITON = 1000;
    private int lastRandomizationFrame = -1;


    protected override void Awake()
    {
        base.Awake();
        dlcManager = Manager.Get<DLCManager>();

        // Each world type needs a parameterless constructor for Activator.CreateInstance. Two
        // types with the same Reference would make Dictionary.Add throw.
        List<Type> world_types = TypeUtility.GetNonAbstractInheritedTypesOfType<World>();
        for (int i = 0; i < world_types.Count; i++)
        {
            World world = (World)Activator.CreateInstance(world_types[i]);
            WorldsByReference.Add(world.Reference, world);
            AllWorlds.Add(world);
        }
    }

    protected override void Update()
    {
        base.Update();
        TryInitialise();
    }

    public void RandomizeIfNecessary()
    {
        if (UnityEngine.Time.frameCount - lastRandomizationFrame < MIN_FRAMES_BETWEEN_RANDOMIZAITON)
        {
            return;
        }
        lastRandomizationFrame = UnityEngine.Time.frameCount;

        var previous_world = SaveManager.GetPreviouslySelectedWorldReference();
        
        if (SaveManager.GetWorldRandomized())
        {
            var all_worlds = GetAllUnlockedWorlds()
                .Where(w => w.Reference != previous_world)
                .ToList();

            // Excluding the previous world forces a different pick whenever possible. If only the
            // previous world is unlocked, the full unlocked list is used instead.
            if (all_worlds.Count <= 0)
            {
                all_worlds = GetAllUnlockedWorlds();
            }

            SaveManager.SetPreviouslySelectedWorldReference(all_worlds[UnityEngine.Random.Range(0, all_worlds.Count)].Reference);
            SetSelectedWorld(SaveManager.GetPreviouslySelectedWorldReference());
        }
    }

    private void TryInitialise()
    {
        if (Initialised)
        {
            return;
        }

        // Polled from Update every frame, so the initial selection runs once, on the first frame
        // after DLC initialisation completes.
        if (!dlcManager.DLCInitialised)
        {
            return;
        }

        SetSelectedWorld(SaveManager.GetPreviouslySelectedWorldReference());

        Initialised = true;
    }

    public List<World> GetAllUnlockedWorlds()
    {
        List<World> unlocked_worlds = new List<World>();

        for (int i = 0; i < AllWorlds.Count; i++)
        {
            World world = AllWorlds[i];

            if (world.IsUnlocked)
            {
                unlocked_worlds.Add(world);
            }
        }

        return unlocked_worlds;
    }

    public void SetSelectedWorld(string world_reference)
    {
        List<World> unlocked_worlds = GetAllUnlockedWorlds();

        World selected_world = unlocked_worlds.FirstOrDefault(w => w.Reference == world_reference);
        if (selected_world == null)
        {
            // An unknown or locked saved reference falls back to the default world, and that
            // fallback is then saved.
            selected_world = unlocked_worlds.FirstOrDefault(w => w.Reference == DEFAULT_WORLD_REFERENCE);
        }

        CurrentWorld = selected_world;

        SaveManager.SetPreviouslySelectedWorldReference(selected_world.Reference);

        OnWorldSelected.Invoke(selected_world);
    }
}

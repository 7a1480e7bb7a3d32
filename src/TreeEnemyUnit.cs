/*
 * Base for tree-shaped enemies that show their health as a set of leaf objects. Each Update,
 * UpdateLeaves activates one leaf object chosen from the current health ratio and drops leaf
 * particles when that index falls. Landed direct hits also drop particles. The class also fetches
 * the game sequence manager for its subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TreeEnemyUnit : EnemyUnit
{
    // Public variables.
    public List<GameObject> LeafObjects = new List<GameObject>();
    
    private const string PARTICLE_SYSTEM_REFERENCE = "LeafDrop";
    
	protected GameSequenceManager gameSequenceManager;
    private int previousLeavesToShow;

    protected override void Awake()
	{
		base.Awake();
		gameSequenceManager = Manager.Get<GameSequenceManager>();
        // Starting at the last index, which is the one full health selects, keeps the first update
        // from emitting particles.
        previousLeavesToShow = LeafObjects.Count - 1;
	}

	protected override void Update()
    {
        base.Update();
        UpdateLeaves();
    }

    protected ParticleSystem GetLeafDropInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE);
    }

    public override bool TryTakeDamage(int damage, Attack source = null, bool self_inflicted = false, StatusEffect status_effect_source = null)
	{
		bool tookDamage = base.TryTakeDamage(damage, source, self_inflicted, status_effect_source);
        if (tookDamage && status_effect_source == null && !self_inflicted)
        {
            CreateLeafParticles();
        }
		return tookDamage;
	}

	private void CreateLeafParticles()
    {
        // Don't spawn 'em if VFX disabled.
        if (SaveManager.GetEnemyVFXDisabled())
        {
            return;
        }
        // Get the instance and position it.
        ParticleSystem leaf_particles = GetLeafDropInstance();
        // The particles appear at the last leaf object, so LeafObjects must not be empty.
        leaf_particles.transform.position = LeafObjects[LeafObjects.Count - 1].transform.position;
        leaf_particles.gameObject.layer = gameObject.layer;
        if (IsElite)
        {
            leaf_particles.startColor = GetEliteTraitColor();
        }
    }

    public void UpdateLeaves()
    {
        // Example: with 5 leaves at 60% health, 4 × 0.6 = 2.4 rounds to 2. RoundToInt rounds
        // halves to even, so 62.5% health (2.5) also gives 2.
        int leaves_to_show = Mathf.RoundToInt((LeafObjects.Count - 1) * CurrentHealthRatio);
        
        // Show the leaves.
        for (int i = 0; i < LeafObjects.Count; i++)
        {
            if (LeafObjects[i] == null)
            {
	            continue;
            }
            // Exactly one leaf object is active at a time, not every leaf up to the index.
            LeafObjects[i].SetActive(i == leaves_to_show);
        }

        // If the leaves shown has decreased, create particles.
        if (leaves_to_show != previousLeavesToShow)
        {
            if (leaves_to_show < previousLeavesToShow)
            {      
                CreateLeafParticles();
            }
            previousLeavesToShow = leaves_to_show;
        }
    }
}

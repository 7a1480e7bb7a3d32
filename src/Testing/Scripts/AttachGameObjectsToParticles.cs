/*
 * Keeps one instance of m_Prefab on each live particle. Each LateUpdate it reads the particles,
 * grows the instance pool to match, moves each instance to its particle and deactivates unused
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]

public class AttachGameObjectsToParticles : MonoBehaviour
{
    public GameObject m_Prefab;

    List<GameObject> m_Instances = new List<GameObject>();
    ParticleSystem m_ParticleSystem;
    ParticleSystem.Particle[] m_Particles;

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();

        // The buffer is sized once from maxParticles, which caps how many particles GetParticles
        // can report.
        m_Particles = new ParticleSystem.Particle[m_ParticleSystem.main.maxParticles];
    }

    void LateUpdate()
    {
        int count = m_ParticleSystem.GetParticles(m_Particles);

        // The pool only grows. Surplus instances are deactivated below rather than destroyed.
        while (m_Instances.Count < count)
        {
            m_Instances.Add(Instantiate(m_Prefab, m_ParticleSystem.transform));
        }

        // World-space particle positions go to position, while local-space ones go to
        // localPosition. The latter matches because instances are parented to the particle system.
        var worldSpace = m_ParticleSystem.main.simulationSpace == ParticleSystemSimulationSpace.World;
        for (int i = 0; i < m_Instances.Count; i++)
        {
            if (i < count)
            {
                if (worldSpace)
                    m_Instances[i].transform.position = m_Particles[i].position;
                else
                    m_Instances[i].transform.localPosition = m_Particles[i].position;
                m_Instances[i].SetActive(true);
            }
            else
            {
                m_Instances[i].SetActive(false);
            }
        }
    }
}

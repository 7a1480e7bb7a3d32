/*
 * A serializable pair that ties a string Reference to a ParticleSystem.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleObject
{
    public string Reference;
    public ParticleSystem System;
}

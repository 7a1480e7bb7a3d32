/*
 * Caches one generated material per distinct AllIn1ShaderData and hands it to callers. It advances
 * the animation of every cached entry each frame. The cache is emptied when the LevelManager
 * reports a completed night.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShaderManager : Manager
{
	#region Shader Management
	public List<AllIn1ShaderData> ShaderDataWithGeneratedMaterials = new List<AllIn1ShaderData>();

	private LevelManager levelManager;

	protected override void Awake()
	{
		base.Awake();
		levelManager = Get<LevelManager>();

		if(levelManager != null)
        {
			levelManager.OnNightComplete.AddListener(OnNightComplete);
        }		
	}

	private void OnNightComplete()
	{
		ShaderDataWithGeneratedMaterials.Clear();
	}

	public Material GetMaterialForShaderData(AllIn1ShaderData data)
	{
		// Any cached entry that IsEqualTo reports as matching is reused, so equal data shares one
		// material.
		AllIn1ShaderData matching_data = ShaderDataWithGeneratedMaterials.FirstOrDefault(d => d.IsEqualTo(data));

		if(matching_data != null)
		{
			return matching_data.GeneratedMaterial;
		}

		// Caches a clone rather than the caller's object, so later edits by the caller can't
		// change the cached entry.
		AllIn1ShaderData cloned_data = data.Clone();
		cloned_data.GenerateShaderForData();
		ShaderDataWithGeneratedMaterials.Add(cloned_data);
		return cloned_data.GeneratedMaterial;		
	}

    protected override void Update()
    {
        base.Update();

        for (int i = 0; i < ShaderDataWithGeneratedMaterials.Count; i++)
        {
			ShaderDataWithGeneratedMaterials[i].Update();
        }
    }
	#endregion
}

/*
 * Describes one recoloured, glowing or animated variant of a source material, builds that variant
 * as a new Material, and animates its shine and hologram properties each frame. IsEqualTo lets
 * instances with the same description share one generated material. The comparison only holds if
 * ActiveKeywordHash is refreshed after every keyword change. Update reads GeneratedMaterial, so
 * GenerateShaderForData must run before Update whenever shine or hologram is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllIn1ShaderData
{
	#region HologrammesqueData
	public float GhostBlend = 0.5f;
	public float HologramBlend = 0.6f;
	#endregion

	#region ShineData
	public float ShineGlow = 0.5f;
	public float ShineRotation = 2.356f;
	#endregion

	public string SourceID; //Compared to see if a material has already been generated for this source
	public Material SourceMaterial;
	public List<ShaderKeyword> ActiveKeywords = new List<ShaderKeyword>();
	public Color RecolourColor;
	public Color GlowColor;
	public int GlowIntensity;
	/// <summary>
	/// Sum of the integer values in ActiveKeywords, kept current by the constructor,
	/// AddShaderKeyword and RemoveShaderKeyword; editing ActiveKeywords directly leaves it stale.
	/// </summary>
	public int ActiveKeywordHash;

	#region Runtime
	private float color1Tolerance;
	private float color2Tolerance;
	private float color3Tolerance;

	#region Shine
	private const float MIN_TIME_BETWEEN_SHINES = 0.5f;
	private const float MAX_TIME_BETWEEN_SHINES = 2f; 
	private const float SHINE_DURATION = 0.5f;
	private float lastShine;
	/// <summary>
	/// Time.time at which the next shine sweep starts, or 0 or -1 while no sweep is scheduled.
	/// </summary>
	private float nextTimeBetweenShines;
	#endregion

	#region Hologram
	private Color nextHologramColor = Color.red;
	private Color previousHologramColor = Color.white;
	private static List<Color> hologramColours = new List<Color>()
	{
		Color.red,
		Color.blue,
		Color.green,
	};

	private const float TIME_BETWEEN_HOLOGRAM_COLORS = 0.5f;
	private int lastHologramColorIndex;
	private float lastHologramColorChange;
	#endregion
	public Material GeneratedMaterial;
	#endregion

	public AllIn1ShaderData(string source_id, 
							Material source_material, 
							List<ShaderKeyword> active_keywords, 
							Color color, 
							Color glow_color, 
							int glow_intensity)
	{
		SourceID = source_id;
		SourceMaterial = source_material;
		ActiveKeywords = active_keywords;
		RecolourColor = color;
		GlowColor = glow_color;
		GlowIntensity = glow_intensity;
		RefreshActiveKeywordHash();
	}

	/// <summary>
	/// The keyword list is copied into a new List, so later keyword changes on this instance don't
	/// reach the copy; blend and shine values and all animation state are not copied and start at
	/// their defaults.
	/// </summary>
	public AllIn1ShaderData Clone()
	{
		return new AllIn1ShaderData(SourceID,
									SourceMaterial,
									new List<ShaderKeyword>(ActiveKeywords),
									RecolourColor,
									GlowColor,
									GlowIntensity);
	}

	public void GenerateShaderForData()
	{
		// Works on a copy, so SourceMaterial itself is left unchanged.
		Material material = new Material(SourceMaterial);
		material.SetColor("_ColorChangeNewCol", RecolourColor);
		material.SetColor("_ColorChangeNewCol2", RecolourColor);
		material.SetColor("_ColorChangeNewCol3", RecolourColor);

		color1Tolerance = material.GetFloat("_ColorChangeTolerance");
		color2Tolerance = material.GetFloat("_ColorChangeTolerance2");
		color3Tolerance = material.GetFloat("_ColorChangeTolerance3");

		// Without the ColorChange keyword each tolerance is forced to 1; with it, the source
		// material's own tolerances read just above are kept.
		material.SetFloat("_ColorChangeTolerance", ActiveKeywords.Contains(ShaderKeyword.ColorChange) ? color1Tolerance : 1);
		material.SetFloat("_ColorChangeTolerance2", ActiveKeywords.Contains(ShaderKeyword.ColorChange) ? color2Tolerance : 1);
		material.SetFloat("_ColorChangeTolerance3", ActiveKeywords.Contains(ShaderKeyword.ColorChange) ? color3Tolerance : 1);

		material.SetColor("_GlowColor", GlowColor);
		material.SetFloat("_Glow",ActiveKeywords.Contains(ShaderKeyword.GlowOn) ? GlowIntensity : 0);

		material.SetFloat("_GhostBlend", ActiveKeywords.Contains(ShaderKeyword.GhostOn) ? GhostBlend : 0);
		material.SetFloat("_HologramBlend", ActiveKeywords.Contains(ShaderKeyword.HologramOn) ? HologramBlend : 0);

		material.SetFloat("_ShineGlow", ActiveKeywords.Contains(ShaderKeyword.ShineOn) ? ShineGlow : 0);
		material.SetFloat("_ShineRotate", ShineRotation);
		GeneratedMaterial = material;
	}

	#region Shine


	/// <summary>
	/// Animates the shine and hologram effects of the generated material when their keywords are active
	/// </summary>
	public void Update()
	{
		if (ActiveKeywords.Contains(ShaderKeyword.ShineOn))
		{
			float time_since_start_of_shine = Time.time - lastShine;

			// While within 0.5 s of lastShine, _ShineLocation runs from 0 to 1; a shine starting
			// at t=10 gives 0.5 at t=10.25. The return also skips the hologram step on these
			// frames.
			if (time_since_start_of_shine < SHINE_DURATION)
			{
				GeneratedMaterial.SetFloat("_ShineLocation", time_since_start_of_shine / SHINE_DURATION);
				return;
			}
			else
			{
				// A value of 0 or below means no shine is scheduled, so the sweep is parked at 1
				// and the next start is picked 0.5 to 2 s ahead.
				if (nextTimeBetweenShines <= 0)
				{
					GeneratedMaterial.SetFloat("_ShineLocation", 1);
					nextTimeBetweenShines = Time.time + UnityEngine.Random.Range(MIN_TIME_BETWEEN_SHINES, MAX_TIME_BETWEEN_SHINES);
					return;
				}
				else if (nextTimeBetweenShines > 0)
				{
					if (Time.time >= nextTimeBetweenShines)
					{
						lastShine = Time.time;
						// Setting -1 marks the schedule as used, so the first frame after this
						// sweep ends schedules a new one.
						nextTimeBetweenShines = -1;
					}
				}
			}
		}
		if (ActiveKeywords.Contains(ShaderKeyword.HologramOn))
		{
			float time_since_end_of_transition = Time.time - lastHologramColorChange;

			if (time_since_end_of_transition < TIME_BETWEEN_HOLOGRAM_COLORS)
			{
				// Blends from the previous colour to the next one over 0.5 s.
				Color lerpedColor = Color.Lerp(previousHologramColor, nextHologramColor, time_since_end_of_transition / TIME_BETWEEN_HOLOGRAM_COLORS);
				GeneratedMaterial.SetColor("_HologramStripeColor", lerpedColor);
			}
			else
            {
				lastHologramColorChange = Time.time;
				previousHologramColor = nextHologramColor;
				// Increments, then wraps over the three colours: index 2 becomes 3 % 3 = 0, so red
				// follows green.
				lastHologramColorIndex = ++lastHologramColorIndex % hologramColours.Count;
				nextHologramColor = hologramColours[lastHologramColorIndex];				
			}
		}
	}
	#endregion

	#region Setters

	public void AddShaderKeyword(ShaderKeyword shader_keyword)
	{
		ActiveKeywords.Add(shader_keyword);
		RefreshActiveKeywordHash();
	}

	public void RemoveShaderKeyword(ShaderKeyword shader_keyword)
	{
		ActiveKeywords.Remove(shader_keyword);
		RefreshActiveKeywordHash();
	}

	public void RefreshActiveKeywordHash()
	{
		int active_keyword_hash = 0;
		for (int i = 0; i < ActiveKeywords.Count; i++)
		{
			// Summing makes the hash independent of keyword order.
			active_keyword_hash += (int)ActiveKeywords[i];
		}

		ActiveKeywordHash = active_keyword_hash;
	}

	/// <summary>
	/// Blend and shine fields are not part of this comparison.
	/// </summary>
	public bool IsEqualTo(AllIn1ShaderData data)
    {
		return SourceID == data.SourceID &&
				RecolourColor == data.RecolourColor &&
				GlowColor == data.GlowColor &&
				GlowIntensity == data.GlowIntensity &&
				ActiveKeywordHash == data.ActiveKeywordHash;

	}
	#endregion
}

/*
 * Looks up colours by reference name from a list that is serialized and edited in the inspector.
 * Each named getter is a shortcut for one fixed name, and static helpers turn a colour into an
 * HTML hex string or make a random bright colour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ColourManager : Manager
{
	public List<ReferencedColour> Colours = new List<ReferencedColour>();

	private const string NICE_GREEN_COLOUR_STRING = "NiceGreen";

	private const string NICE_RED_COLOUR_STRING = "NiceRed";

	private const string NICE_CYAN_COLOUR_STRING = "NiceCyan";

	private const string GENERAL_ABILITY_COLOUR_STRING = "GeneralAbilities";

	private const string NICE_WHITE_COLOUR_STRING = "NiceWhite";

	private const string COMPLETION_COLOUR_STRING = "Completion";

	public Color GetNiceGreenColour()
	{
		return GetColour("NiceGreen");
	}

	public Color GetNiceRedColour()
	{
		return GetColour("NiceRed");
	}

	public Color GetNiceCyanColour()
	{
		return GetColour("NiceCyan");
	}

	public Color GetGeneralAbilityColour()
	{
		return GetColour("GeneralAbilities");
	}

	public Color GetCompletionColour()
	{
		return GetColour("Completion");
	}

	public Color GetNiceWhiteColour()
	{
		return GetColour("NiceWhite");
	}

	/// <summary>
	/// Searches in order and returns the first entry whose name matches exactly, so duplicate names
	/// are hidden behind the first one. A missing name logs an error and returns black instead of
	/// throwing.
	/// </summary>
	public Color GetColour(string reference_name)
	{
		ReferencedColour referencedColour = Colours.FirstOrDefault((ReferencedColour c) => c.ReferenceName == reference_name);
		if (referencedColour == null)
		{
			Debug.LogError("Couldn't find colour of reference: " + reference_name);
			return Color.black;
		}
		return referencedColour.Colour;
	}

	public static string GetColourHex(Color colour)
	{
		// ColorUtility.ToHtmlStringRGB leaves out alpha, so the result looks like "#RRGGBB".
		return "#" + UnityEngine.ColorUtility.ToHtmlStringRGB(colour);
	}

	public static Color GetRandomBrightColor()
	{
		// Any hue, at least half saturation and full brightness, so the colour is never dark or
		// grey.
		float h = Random.value;
		float s = Random.Range(0.5f, 1f);
		float v = 1f;
		return Color.HSVToRGB(h, s, v);
	}
}
/// <summary>
/// Serializable so Unity can show and save the name and colour pairs in ColourManager's list.
/// </summary>
[System.Serializable]
public class ReferencedColour
{
	public string ReferenceName;

	public Color Colour;
}

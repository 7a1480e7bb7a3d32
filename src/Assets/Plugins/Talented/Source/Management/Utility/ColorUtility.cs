/*
 * Provides a static list of six colours, two of them averages of two base colours, plus an
 * instance colour field.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorUtility
{
	public static List<Color> RarityColours = new List<Color>
	{
		Color.white,
		Color.green,
		Color.blue,
		(Color.blue + Color.red) / 2f,
		(Color.yellow + Color.red) / 2f,
		Color.black,
	};

	public Color AbilityColor;
}

using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The sliders that together show one reward's progress, each with the share of the progress it covers
/// </summary>
[Serializable]
public class SliderRatioSet
{
    public List<Slider> Sliders = new List<Slider>();
    public List<float> Ratios = new List<float>();
}

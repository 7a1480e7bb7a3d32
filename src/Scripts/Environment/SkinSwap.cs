using System;
using UnityEngine;

/// <summary>
/// The sprite a SkinSwapSprite shows when the character wears the skin of this reference
/// </summary>
[Serializable]
public class SkinSwap
{
    public string Reference;
    public Sprite Sprite;
}

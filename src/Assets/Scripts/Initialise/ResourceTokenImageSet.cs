using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The token sprites of one resource, one for each TokenState in its order
/// </summary>
[Serializable]
public class ResourceTokenImageSet
{
    public string ResourceName;
    public List<Sprite> TokenStateBaseImages = new List<Sprite>();
}

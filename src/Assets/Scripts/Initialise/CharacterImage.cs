/*
 * A serializable pair that ties a string Reference to a Sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterImage
{
    public string Reference;
    public Sprite Image;
}

/*
 * Four sprites grouped as one serializable value that Unity's serializer stores inline within its
 * owner.
 */
using System;
using UnityEngine;

[Serializable]
public class TalentStyle
{
    public Sprite Backing;
    public Sprite HoverBorder;
    public Sprite PurchaseBorder;
    public Sprite Shadow;
}

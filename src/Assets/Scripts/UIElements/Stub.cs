/*
 * Abstract base shared by small UI elements; it adds nothing to UIElement.
 */
using UnityEngine;

public abstract class Stub : UIElement
{
}

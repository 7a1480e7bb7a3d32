/// <summary>
/// Ways an attack's collider is stretched: None, General, General_With_Reset, ForDirection.
/// </summary>
public enum ColliderStretchSetting
{
    None, General, General_With_Reset, ForDirection
}
